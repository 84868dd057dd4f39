/*
 * Extension helpers on an NX BasePart: casting it to Part, copying its coordinate systems, testing
 * for an assembly by its root component, filtering its features down to linked ExtractFace bodies,
 * and drawing a rectangle as four lines in the part.
 */
using System.Collections.Generic;
using System.Linq;
using NXOpen.Assemblies;
using NXOpen.Features;
using Snap;
using NXOpen;
using Vector = Snap.Vector;

namespace TalvaZa.Extensions
{
    // ReSharper disable once InconsistentNaming
    public static class Extensions_BasePart
    {
        /// <summary>
        /// A direct cast, so a BasePart that is not a Part throws InvalidCastException rather than
        /// returning null.
        /// </summary>
        public static Part _Part(this BasePart basePart) => (Part) basePart;

        public static CoordinateSystem[] _CoordinateSystems(this BasePart basePart) => basePart.CoordinateSystems.ToArray();

        public static bool _IsAssembly(this BasePart basePart) => basePart.ComponentAssembly.RootComponent != null;

        /// <summary>
        /// Lazy: features are read as the caller iterates, and only ExtractFace features that pass
        /// _IsLinkedBody are kept.
        /// </summary>
        public static IEnumerable<ExtractFace> _EnumerateLinkedBodies(this BasePart basePart)
        {
            foreach (Feature feature in basePart.BaseFeatures)
            {
                if (!(feature is ExtractFace extractFace)) continue;
                if (!extractFace._IsLinkedBody())
                    continue;

                yield return extractFace;
            }
        }

        public static ExtractFace[] _GetLinkedBodies(this BasePart basePart) => _EnumerateLinkedBodies(basePart).ToArray();

        public static Line[] _CreateRectangle(this BasePart basePart, Position origin, Orientation orientation, double xLength,
            double yLength)
        {
            // Axes are unitized before scaling, so orientation axes of any length give exact side
            // lengths, and a negative length draws that side the other way. Example: origin
            // (0,0,0), xLength 10 and yLength 5 give corners (0,0,0), (10,0,0), (0,5,0) and
            // (10,5,0).
            Vector xAxis = xLength * orientation.AxisX.Unitize();
            Vector yAxis = yLength * orientation.AxisY.Unitize();

            Position p0 = origin;
            Position p1 = origin + xAxis;
            Position p2 = origin + yAxis;
            Position p3 = p1 + yAxis;

            Line xAxisLine = basePart.Curves.CreateLine(p0, p1);
            Line yAxisLine = basePart.Curves.CreateLine(p0, p2);
            Line oppositeXAxisLine = basePart.Curves.CreateLine(p2, p3);
            Line oppositeYAxisLine = basePart.Curves.CreateLine(p1, p3);

            // The two lines from the origin come first, then the two opposite sides.
            return new[] {xAxisLine, yAxisLine, oppositeXAxisLine, oppositeYAxisLine};
        }
    }
}
