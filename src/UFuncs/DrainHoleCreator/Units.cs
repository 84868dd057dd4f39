/*
 * Measurement units, inches or millimeters; Inches is the default.
 */
namespace TalvaZa.UFuncs.DrainHoleCreator
{
    public enum Units
    {
        Inches,
        Millimeters,
    }
}
