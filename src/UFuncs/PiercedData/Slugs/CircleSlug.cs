/*
 * Recognises a face bounded by one circular edge as a round slug. The edge becomes a temporary arc
 * whose centre is the origin and whose diameter is both P and W, with orientation from the face
 * normal. The arc is deleted after measuring; for example, radius 5 gives P = W = 10.
 */
using TalvaZa.Extensions;
using NXOpen;
using Snap;

namespace TalvaZa.UFuncs.PiercedData.Slugs
{
    public class CircleSlug : ISlugFinder
    {
        public bool IsValidSlug(Face face)
        {
            if (face.GetEdges().Length != 1) return false;
            return face.GetEdges()[0].SolidEdgeType == Edge.EdgeType.Circular;
        }

        public SlugPW CreateSlugInfo(Face face)
        {
            if (face.GetEdges().Length != 1) return null;
            if (face.GetEdges()[0].SolidEdgeType != Edge.EdgeType.Circular) return null;
            var arc = (Arc) (Curve) Snap.NX.Edge.Wrap(face.GetEdges()[0].Tag).ToCurve();
            var origin = arc.CenterPoint;
            var slug = new SlugPW(face, GetType(), origin, new Snap.Orientation(face._NormalVector()),
                arc.Radius * 2, arc.Radius * 2);
            Snap.NX.NXObject.Delete(arc);
            return slug;
        }
    }
}
