/*
 * Add modes None, CycleAdd and ReverseAdd; None is the default.
 */
namespace TalvaZa.src.UFuncs.AddFasteners1
{
    public enum SettingsCycladd
    {
        None,
        CycleAdd,
        ReverseAdd
    }
}
