/*
 * A values check on the casting configuration keys, where values are matched by containment, not
 * equality.
 */
namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public class CastingAttribute : ValuesAttribute
    {
        public CastingAttribute() : base("CASTING_MATERIALS_TITLES", "CASTING_MATERIALS_VALUES",
            AttributeCheckType.Contain)
        {

        }
    }
}
