/*
 * Same members as AddFasteners.FastenerEnum, declared in a separate namespace.
 */
namespace TalvaZa.src.UFuncs.AddFasteners1
{
    public enum FastenerEnum
    {
        Shcs,
        Dowel,
        JigJack,
        JackScrew,
    }
}
