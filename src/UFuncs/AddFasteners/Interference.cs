/*
 * Interference outcomes are numbered from 1, so default(Interference) matches no member.
 */
namespace TalvaZa.UFuncs.AddFasteners
{
    public enum Interference
    {
        True = 1,
        False = 2,
        Touching = 3
    }
}
