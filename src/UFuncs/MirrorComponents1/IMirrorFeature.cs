/*
 * Mirrors a given feature and reports the feature type it handles.
 */
using NXOpen.Features;

namespace TalvaZa.UFuncs.MirrorComponents1
{
    public interface IMirrorFeature
    {
        Feature Mirror(Feature original);

        string FeatureType { get; }
    }
}
