/*
 * Check outcome of pass, fail or ignore; Pass is zero and therefore the default.
 */
namespace TalvaZa.UFuncs.DesignCheck
{
    public enum Result
    {
        Pass,
        Fail,
        Ignore
    }
}
