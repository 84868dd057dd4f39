using System.Linq;
using TalvaZa.Extensions;
using Snap;
using Snap.NX;

namespace TalvaZa.UFuncs.PiercedData.Slugs
{
    public class OblongSlug : ISlugFinder
    {
        public SlugPW CreateSlugInfo(NXOpen.Face face)
        {
            if (face.GetEdges().Length != 4) return null;
            var line = face.GetEdges()
                .Where(edge => edge.SolidEdgeType == NXOpen.Edge.EdgeType.Linear).ToArray();
            if (line.Length != 2) return null;
            var arc = face.GetEdges().Where(edge => edge.SolidEdgeType == NXOpen.Edge.EdgeType.Circular).ToArray();
            if (arc.Length != 2) return null;
            if (System.Math.Abs(line[0].GetLength() - line[1].GetLength()) > 0.0001) return null;
            if (!line[0]._NormalVector()._IsParallelTo(line[1]._NormalVector(), 0.0001)) return null;
            var curves = arc.Select(edge => Snap.NX.Edge.Wrap(edge.Tag)).Select(edge => edge.ToCurve())
                .Select(curve => curve.NXOpenCurve).OfType<NXOpen.Arc>().ToArray();
            var origin = curves[0].CenterPoint._MidPoint(curves[1].CenterPoint);
            var p = line[0].GetLength() + curves[0].Radius * 2;
            var w = curves[0].Radius * 2;
            Snap.NX.NXObject.Delete(curves.Select(arc1 => Snap.NX.NXObject.Wrap(arc1.Tag)).ToArray());
            // X runs from the second line's midpoint to the first, across the slot, and Z is the
            // reversed face normal.
            var xVector = line[0]._MidPoint() - line[1]._MidPoint();
            var zVector = face._NormalVector();
            var orientation = xVector._CreateOrientationXVectorZVector(-zVector);
            var info = new SlugPW(face, GetType(), origin, orientation, p, w);
            return info;
        }
    }
}
