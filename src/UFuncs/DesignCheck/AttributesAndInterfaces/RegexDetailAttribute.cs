/*
 * A regex check fixed to the detail-structure configuration key.
 */
namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public class RegexDetailAttribute : RegexAttribute
    {
        public RegexDetailAttribute() : base("DETAIL_STRUCTURE_REGEX")
        {
        }
    }
}
