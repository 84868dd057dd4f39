/*
 * Recognises a face with three straight edges and one arc as a half oblong slug when one line is
 * perpendicular to the other two. That line is treated as the flat end, and its length is W. P is
 * the arc radius plus the length of a side line. The origin lies midway between the middle of the
 * arc and the middle of the flat end.
 */
using System.Linq;
using TalvaZa.Extensions;
using NXOpen;
using Position = Snap.Position;
using Vector = Snap.Vector;

namespace TalvaZa.UFuncs.PiercedData.Slugs
{
    public class HalfOblongSlug : ISlugFinder
    {
        public SlugPW CreateSlugInfo(Face face)
        {
            // Must have four edges.
            if (face.GetEdges().Length != 4) return null;
            // The edge curves are created only for measuring, and they are deleted on every
            // return.
            var edgeCurves = face._EdgeCurves();
            using var destroyer = new Utilities.Destroyer(edgeCurves);
            var straightEdges = edgeCurves.OfType<Line>().ToArray();
            // Three of the edges must be lines.
            if (straightEdges.Length != 3) return null;
            // One of the edges must be an arc.
            var arc = edgeCurves.OfType<Arc>().SingleOrDefault();
            if (arc == null) return null;
            Line straightEdge1, straightEdge2, straightEdge3;
            // One of the lines must be perpendicular to the other two (Edge1).
            if (straightEdges[0]._IsPerpendicularTo(straightEdges[1]) &&
                straightEdges[0]._IsPerpendicularTo(straightEdges[2]))
            {
                straightEdge1 = straightEdges[0];
                straightEdge2 = straightEdges[1];
                straightEdge3 = straightEdges[2];
            }
            else if (straightEdges[1]._IsPerpendicularTo(straightEdges[0]) &&
                     straightEdges[1]._IsPerpendicularTo(straightEdges[2]))
            {
                straightEdge1 = straightEdges[1];
                straightEdge2 = straightEdges[0];
                straightEdge3 = straightEdges[2];
            }
            else if (straightEdges[2]._IsPerpendicularTo(straightEdges[0]) &&
                     straightEdges[2]._IsPerpendicularTo(straightEdges[1]))
            {
                straightEdge1 = straightEdges[2];
                straightEdge2 = straightEdges[0];
                straightEdge3 = straightEdges[1];
            }
            else
            {
                return null;
            }
            // Y points from the arc centre toward the middle of the flat end, away from the
            // rounded edge; with Z taken from the face normal, this also fixes X.
            var YVector = (straightEdge1._MidPoint() - arc.CenterPoint).Unitize();
            var orientation = YVector._CreateOrientationYVectorZVector(face._NormalVector());
            var p = arc.Radius + straightEdge2.GetLength();
            var w = straightEdge1.GetLength();
            var wrappedArc = Snap.NX.Arc.Wrap(arc.Tag);
            // Evaluates the arc halfway between its minimum and maximum parameter, the middle of
            // the rounded edge; a range from 0 to 180 gives 90.
            var arcCurve = wrappedArc.Position((wrappedArc.MaxU - wrappedArc.MinU) / 2 + wrappedArc.MinU);
            var slug = new SlugPW(face, GetType(), arcCurve._MidPoint(straightEdge1._MidPoint()), orientation, p, w);
            return slug;
        }
    }
}
