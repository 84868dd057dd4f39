/*
 * Same five fastener-set kinds as in AddFasteners, declared in this namespace.
 */
namespace TalvaZa.src.UFuncs.AddFasteners1
{
    public enum FastenerSetEnum
    {
        Identifier,
        ReferenceSet,
        SubtractSet,
        Feature,
        Layer
    }
}
