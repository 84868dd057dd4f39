/*
 * Selection scopes with explicit values; 2 is skipped and UseDefault is zero.
 */
namespace TalvaZa.UFuncs.AddFasteners
{
    public enum Scope
    {
        UseDefault = 0,
        WorkPart = 1,
        AnyInAssembly = 3,
        WorkPartOcc = 4
    }
}
