/*
 * Fastener add modes; None is zero and therefore the default.
 */
namespace TalvaZa.UFuncs.AddFasteners
{
    public enum SettingsCycladd
    {
        None,
        CycleAdd,
        ReverseAdd
    }
}
