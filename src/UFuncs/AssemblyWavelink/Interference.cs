/*
 * Interference outcomes start at 1, so zero is not a named value.
 */
namespace TalvaZa.UFuncs.AssemblyWavelink
{
    public enum Interference
    {
        True = 1,
        False = 2,
        Touching = 3
    }
}
