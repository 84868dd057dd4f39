/*
 * Distinguishes a pre-check from the full design check.
 */
namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public enum CheckType
    {
        PreCheck,

        DesignCheck,
    }
}
