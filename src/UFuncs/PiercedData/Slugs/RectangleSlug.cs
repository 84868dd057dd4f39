/*
 * Tests whether a face is bounded by four straight edges whose consecutive edge normals are
 * perpendicular within 0.0001, returning null as soon as a check fails.
 */
using System.Linq;
using TalvaZa.Extensions;
using NXOpen;

namespace TalvaZa.UFuncs.PiercedData.Slugs
{
    public class RectangleSlug : ISlugFinder
    {
        public SlugPW CreateSlugInfo(Face face)
        {
            if (face.GetEdges().Length != 4) return null;
            var lines = face.GetEdges();
            if (lines.Any(edge => edge.SolidEdgeType != Edge.EdgeType.Linear)) return null;

            for (var i = 0; i < face.GetEdges().Length - 1; i++)
                if (!face.GetEdges()[i]
                    ._NormalVector()
                    ._IsPerpendicularTo(face.GetEdges()[i + 1]
                        ._NormalVector(), 0.0001))
                    return null;

            return null;
        }
    }
}
