/*
 * Whether an attribute check needs an exact match or only containment.
 */
namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public enum AttributeCheckType
    {
        Match,
        Contain,
    }
}
