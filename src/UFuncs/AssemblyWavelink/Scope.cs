/*
 * Selection scopes; the values skip 2, and UseDefault is zero.
 */
namespace TalvaZa.UFuncs.AssemblyWavelink
{
    public enum Scope
    {
        UseDefault = 0,

        WorkPart = 1,

        AnyInAssembly = 3,

        WorkPartOcc = 4
    }
}
