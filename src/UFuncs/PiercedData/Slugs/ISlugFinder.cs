/*
 * Builds slug information from a single face.
 */
using NXOpen;

namespace TalvaZa.UFuncs.PiercedData.Slugs
{
    public interface ISlugFinder
    {
        SlugPW CreateSlugInfo(Face face);
    }
}
