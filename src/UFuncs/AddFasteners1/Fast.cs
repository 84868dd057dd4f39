/*
 * Lists four fastener kinds with lowercase member names.
 */
namespace TalvaZa.src.UFuncs.AddFasteners1
{
    public enum Fast
    {
        screw,
        dowel,
        jigJack,
        jigJackTsg
    }
}
