/*
 * Geometric queries and copies for NX curves: endpoints read through Snap wrappers, normals of
 * arcs and conics, endpoint-based connection and equality tests, curve chaining through a
 * selection collector, and copies that rebuild a curve from its own parameters. The connection and
 * equality tests use only _StartPoint, _EndPoint and Position._IsEqualTo, so they compare
 * endpoints and never the shape between them. The generic _Copy dispatches on the runtime curve
 * type to the typed copies. The transforming _Copy moves the new copy, not the source. The arc,
 * ellipse and hyperbola copies and the line move reject occurrences.
 */
using NXOpen;
using System;
using System.Linq;
using Snap;
using NXOpen.UF;

namespace TalvaZa.Extensions
{
    public static partial class Extensions_Curve
    {
        public static Position _OriginCenter(this Conic conic)
        {
            // Only the origin of the conic's orientation is kept; both axis vectors are discarded.
            conic.GetOrientation(out Point3d origin, out _, out _);
            return new Position(origin);
        }

        public static Position _StartPoint(this Curve curve)
        {
            // The curve is rewrapped by its tag as a Snap curve to read the start point, and
            // _EndPoint does the same for the end.
            var snapCurve = Snap.NX.Curve.Wrap(curve.Tag);
            return snapCurve.StartPoint;
        }

        public static Position _EndPoint(this Curve curve)
        {
            var snapCurve = Snap.NX.Curve.Wrap(curve.Tag);
            return snapCurve.EndPoint;
        }

        public static bool _IsClosed(this Curve curve)
        {
            // A curve counts as closed when its two endpoints coincide under Position._IsEqualTo's
            // default tolerance, whatever lies between them.
            return curve._StartPoint()._IsEqualTo(curve._EndPoint());
        }

        public static Vector _Normal(this Arc arc)
        {
            // The normal is the Z axis of the orientation built from the arc's X and Y axes; the
            // origin is ignored.
            arc.GetOrientation(out var origin, out var xAxis, out var yAxis);
            var orientation = new Orientation(xAxis, yAxis);
            return orientation.AxisZ;
        }

        public static bool _IsConnectedTo(this Curve curve1, Curve curve2, out Position? startPosition, out Position? endPosition)
        {
            var c1_start = curve1._StartPoint();
            var c1_end = curve1._EndPoint();
            var c2_start = curve2._StartPoint();
            var c2_end = curve2._EndPoint();
            // Both outputs start null, and each is set only when that end of curve1 meets an end
            // of curve2.
            startPosition = null;
            endPosition = null;
            // The checks run in order and a later match overwrites an earlier one. If curve1's
            // start meets both ends of a closed curve2, startPosition ends up as c2_end. The
            // reported positions are always curve2's points, not curve1's.
            if (c1_start._IsEqualTo(c2_start))
                startPosition = c2_start;
            
            if (c1_start._IsEqualTo(c2_end))
                startPosition = c2_end;
            
            if (c1_end._IsEqualTo(c2_start))
                endPosition = c2_start;
            
            if (c1_end._IsEqualTo(c2_end))
                endPosition = c2_end;
            
            // Example: curve1 from (0,0,0) to (10,0,0) and curve2 from (10,0,0) to (10,5,0) give
            // startPosition null, endPosition (10,0,0) and a result of true.
            return startPosition.HasValue || endPosition.HasValue;
        }

        public static bool _IsConnectedTo(this Curve curve1, Curve curve2, out Position position)
        {
            if (curve1._IsConnectedTo(curve2, out var startPosition, out var endPosition))
            {
                // A start match wins over an end match. The throw is never reached, because a true
                // result means at least one position has a value.
                position = startPosition ?? endPosition ?? throw new InvalidOperationException();
                return true;
            }
            else
            {
                // With no connection, a default Position is returned together with false.
                position = new Position();
                return false;
            }
        }

        public static bool _IsConnectedTo(this Curve curve1, Curve curve2)
        {
            return _IsConnectedTo(curve1, curve2, out _);
        }

        public static bool _IsEqualTo(this Curve curve1, Curve curve2)
        {
            // The default tolerance is 0.0001, much tighter than the 0.01 default gap used for
            // chaining.
            return curve1._IsEqualTo(curve2, 0.0001);
        }

        public static bool _IsEqualTo(this Curve curve1, Curve curve2, double tolerance)
        {
            // The exact runtime types must match, so a Line never equals an Arc even when their
            // endpoints are identical.
            if (curve1.GetType() != curve2.GetType())
                return false;

            var c1_start = curve1._StartPoint();
            var c1_end = curve1._EndPoint();
            var c2_start = curve2._StartPoint();
            var c2_end = curve2._EndPoint();

            // Endpoints may match in either direction, so a curve equals its own reversal. Two
            // arcs with the same ends but different radii also compare equal.
            return (c1_start._IsEqualTo(c2_start, tolerance) && c1_end._IsEqualTo(c2_end, tolerance)) ||
                   (c1_start._IsEqualTo(c2_end, tolerance) && c1_end._IsEqualTo(c2_start, tolerance));
        }

        /// <summary>
        /// The seed also serves as the end curve, and chaining starts from the seed's start.
        /// </summary>
        public static TSource[] _ChainCurves<TSource>(this TSource seedCurve, double gapTolerance) where TSource : ICurve
            => seedCurve._ChainCurves<TSource>(seedCurve, true, gapTolerance);

        /// <summary>
        /// The default gap tolerance is 0.01.
        /// </summary>
        public static TSource[] _ChainCurves<TSource>(this TSource seedCurve) where TSource : ICurve
            => seedCurve._ChainCurves<TSource>(gapTolerance: 0.01);
        
        /// <summary>
        /// The normal is the Z axis of the orientation built from the conic's matrix elements.
        /// </summary>
        public static Vector _Normal(this Conic conic) => 
            new Orientation(conic.Matrix.Element).AxisZ;
        
        public static Vector _NormalOfArcOrConic(this Curve curve)
        {
            // The Arc case comes before the general Conic case, so arcs get the axis-based normal.
            switch (curve)
            {
                case Arc arc: return arc._Normal();
                case Conic conic: return conic._Normal();
                default: throw new ArgumentException($"Invalid curve type \"{curve.GetType().Name}\", must be arc or conic.", nameof(curve));
            }
        }
        
        public static Curve _Copy(this Curve curve, Snap.Geom.Transform transform)
        {
            // The transform is applied to the new copy through a Snap wrapper, so the source curve
            // stays where it was.
            var copy = curve._Copy();
            Snap.NX.Curve.Wrap(copy.Tag).Move(transform);
            return copy;
        }
        
        public static Curve _Copy(this Curve curve)
        {
            // Dispatch covers lines, arcs, ellipses, parabolas, hyperbolas and splines; any other
            // curve type throws ArgumentOutOfRangeException.
            switch (curve)
            {
                case Line line: return line._Copy();
                case Arc arc: return arc._Copy();
                case Ellipse ellipse: return ellipse._Copy();
                case Parabola parabola: return parabola._Copy();
                case Hyperbola hyperbola: return hyperbola._Copy();
                case Spline spline: return spline._Copy();
                default: throw new ArgumentOutOfRangeException();
            }
        }
        
        public static void _Move(this Line line, Snap.Geom.Transform transform)
        {
            // This edits the line itself rather than making a copy, and an occurrence is rejected
            // before anything changes.
            if (line.IsOccurrence)
                throw new ArgumentException("Cannot copy line that is an occurrence.", nameof(line));

            var startPos = line._StartPoint();
            var endPos = line._EndPoint();

            // Each endpoint is transformed into a new position, and both are written back in a
            // single SetEndpoints call.
            var newStart = startPos.Copy(transform);
            var newEnd = endPos.Copy(transform);

            line.SetEndpoints(newStart, newEnd);
            Globals.Update();
        }

        /// <summary>
        /// The seed and the curves of its part chained to it, up to the end curve, within the gap tolerance.
        /// </summary>
        public static TSource[] _ChainCurves<TSource>(this TSource seedCurve, TSource endCurve, bool isFromSeedStart, double gapTolerance) where TSource : ICurve
        {
            // The double cast through object lets a TSource constrained only to ICurve be used as
            // an NXObject. It throws InvalidCastException for an ICurve that is not an NXObject.
            var part = ((NXObject)(object)seedCurve)._OwningPart();
            var collector = Create.ScCollector(part, Create.CurveChainRule(part, seedCurve, endCurve, isFromSeedStart, gapTolerance));
            // Cast<TSource> throws InvalidCastException if the collector returns any object that
            // is not a TSource.
            return collector.GetObjects().Cast<TSource>().ToArray();
        }

        public static Arc _Copy(this Arc arc)
        {
            if (arc.IsOccurrence)
                throw new ArgumentException("Cannot copy arc that is an occurrence.", nameof(arc));
            // The new arc is created in the arc's owning part from its center, the matrix returned
            // by Matrix._Copy(), its radius, and its start and end angles.
            return arc._OwningPart().Curves.CreateArc(arc.CenterPoint, arc.Matrix._Copy(), arc.Radius, arc.StartAngle, arc.EndAngle);
        }

        public static Ellipse _Copy(this Ellipse ellipse)
        {
            if (ellipse.IsOccurrence)
                throw new ArgumentException("Cannot copy ellipse that is an occurrence.", nameof(ellipse));
            // Ellipses follow the same pattern, passing the radii, angles, rotation angle and
            // copied matrix in CreateEllipse's argument order.
            return ellipse._OwningPart().Curves.CreateEllipse(ellipse.CenterPoint, ellipse.MajorRadius, ellipse.MinorRadius, ellipse.StartAngle, ellipse.EndAngle, ellipse.RotationAngle, ellipse.Matrix._Copy());
        }

        public static Hyperbola _Copy(this Hyperbola hyperbola)
        {
            if (hyperbola.IsOccurrence)
                throw new ArgumentException("Cannot copy hyperbola that is an occurrence.", nameof(hyperbola));
            // A hyperbola is rebuilt from its semi-axis lengths, its DY range, its rotation angle
            // and the copied matrix.
            return hyperbola._OwningPart().Curves.CreateHyperbola(hyperbola.CenterPoint, hyperbola.SemiTransverseLength, hyperbola.SemiConjugateLength, hyperbola.MinimumDY, hyperbola.MaximumDY, hyperbola.RotationAngle, hyperbola.Matrix._Copy());
        }
    }
}
