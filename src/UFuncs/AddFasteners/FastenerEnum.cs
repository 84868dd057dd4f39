/*
 * Lists the four fastener kinds in the AddFasteners namespace.
 */
namespace TalvaZa.UFuncs.AddFasteners
{
    public enum FastenerEnum
    {
        Shcs,
        Dowel,
        JigJack,
        JackScrew,
    }
}
