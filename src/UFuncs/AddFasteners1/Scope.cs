/*
 * Same values as AddFasteners.Scope; value 2 is unused.
 */
namespace TalvaZa.src.UFuncs.AddFasteners1
{
    public enum Scope
    {
        UseDefault = 0,
        WorkPart = 1,
        AnyInAssembly = 3,
        WorkPartOcc = 4
    }
}
