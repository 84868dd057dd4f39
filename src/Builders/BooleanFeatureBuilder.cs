using NXOpen;
using NXOpen.Features;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder for any boolean feature using booleatbuilder for NX.
    /// </summary>
    public class BooleanFeatureBuilder
    {
    }
}
