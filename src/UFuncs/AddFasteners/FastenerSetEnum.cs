/*
 * Lists the kinds of fastener set, from Identifier to Layer.
 */
namespace TalvaZa.UFuncs.AddFasteners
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
