/*
 * Mirrors NX geometry across a Snap plane, creating new objects in the original's owning part.
 * Points and vectors go through the plane's mirror transformation, and orientations go through
 * Create.Mirror. Analytic curves are rebuilt from a mirrored centre and orientation with adjusted
 * angles, and other curves are copied by Snap with the transformation. Rule overloads mirror their
 * curves and build a new section rule.
 */
using NXOpen;
using Snap;
using Plane = Snap.Geom.Surface.Plane;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalvaZa.Extensions
{
	public static partial class Extensions_Mirror
	{
		/// <summary>
		/// A coordinate system that is not Cartesian fails the cast with InvalidCastException.
		/// </summary>
		public static CoordinateSystem _Mirror(this CoordinateSystem original, Plane plane, bool isTemporary = true) => ((CartesianCoordinateSystem)original)._Mirror(plane, isTemporary);
		public static Curve _Mirror(this Curve original, Plane plane)
		{
			switch (original)
			{
				// Analytic
				case global::NXOpen.Line line:
					return line._Mirror(plane);
				case global::NXOpen.Arc arc:
					return arc._Mirror(plane);
				case global::NXOpen.Ellipse ellipse:
					return ellipse._Mirror(plane);
				case global::NXOpen.Parabola parabola:
					return parabola._Mirror(plane);

				// Library
				default:
					// Any curve type not matched above is copied through Snap using the plane's
					// mirror transformation.
					return Snap.NX.Curve.Wrap(original.Tag).Copy(plane._CreateMirrorTransformation());
			}
		}
		public static CurveDumbRule _Mirror(this CurveDumbRule original, Plane plane)
		{
			original.GetData(out Curve[] dumbCurves);

			IList<Curve> mirrorCurveAttempts = new List<Curve>();
			try
			{
				// Copy curves
				for (int i = 0; i < dumbCurves.Length; i++)
					switch (dumbCurves[i])
					{
						case NXOpen.Line line:
							mirrorCurveAttempts.Add(line._Mirror(plane));
							break;
						case NXOpen.Arc arc:
							mirrorCurveAttempts.Add(arc._Mirror(plane));
							break;
						default:
							// Dumb rules are mirrored only for lines and arcs; any other curve
							// aborts the whole rule.
							throw new InvalidOperationException();
					}
				// The new rule is built in the part of the first mirrored curve. An empty rule
				// fails at index 0 and is rethrown by the catch below.
				return mirrorCurveAttempts[0]._OwningPart().ScRuleFactory.CreateRuleCurveDumb(mirrorCurveAttempts.ToArray());
			}
			catch
			{
				// Curves already created are deleted before rethrowing, so a failed mirror leaves
				// none behind.
				foreach (var attempt in mirrorCurveAttempts)
					Snap.NX.NXObject.Delete(attempt);
				throw;
			}
		}
		public static CurveChainRule _Mirror(this CurveChainRule original, Plane plane)
		{
			original.GetData(out Curve startCurve, out Curve endCurve, out bool isChainClosed, out double gapTolerance);
			if (startCurve == null && endCurve == null)
				throw new ArgumentException("Could not find owning part.");
			// Either end curve may be null, and the part comes from whichever one is present.
			Part part = (startCurve != null ? startCurve._OwningPart() : endCurve._OwningPart());
			global::NXOpen.Curve newStartCurve = null;
			global::NXOpen.Curve newEndCurve = null;
			if (startCurve != null)
				newStartCurve = startCurve._Mirror(plane);
			if (endCurve != null)
				newEndCurve = endCurve._Mirror(plane);
			// The closed flag and gap tolerance are carried over unchanged.
			return part.ScRuleFactory.CreateRuleCurveChain(newStartCurve, newEndCurve, isChainClosed, gapTolerance);
		}
	
		public static Position _Mirror(this Position position, Plane plane) => position.Copy(plane._CreateMirrorTransformation());

		public static Vector _Mirror(this Vector vector, Plane plane) => vector.Copy(plane._CreateMirrorTransformation());

		public static Orientation _Mirror(this Orientation orientation, Plane plane) => Create.Mirror(orientation, plane);

		public static CartesianCoordinateSystem _Mirror(this CartesianCoordinateSystem original, Plane plane, bool isTemporary)
		{
			// The mirrored orientation is stored as a new NXMatrix in the owning part, and
			// isTemporary is passed on to Create.CoordinateSystem.
			NXMatrix matrix = original._OwningPart().NXMatrices.Create(original.Orientation._Orientation()._Mirror(plane));
			return Create.CoordinateSystem(((Position)original.Origin)._Mirror(plane), matrix, isTemporary);
		}

		public static Line _Mirror(this Line line, Plane plane) =>
			line._OwningPart().Curves.CreateLine(line._StartPoint()._Mirror(plane), line._EndPoint()._Mirror(plane));

		/// <summary>
		/// The mirrored orientation swaps the X and Y axes (see Create.Mirror), so an angle t from X
		/// becomes pi/2 - t, and the arc runs from the mirrored end to the mirrored start.
		/// </summary>
		public static Arc _Mirror(this Arc arc, Plane plane)
		{
			NXMatrix matrix = arc._OwningPart().NXMatrices.Create(arc.Matrix._Orientation()._Mirror(plane));
			// For example, an arc from 0 to pi/4 becomes one from pi/4 to pi/2.
			return arc._OwningPart().Curves.CreateArc(((Position)arc.CenterPoint)._Mirror(plane), matrix, arc.Radius, Math.PI / 2 - arc.EndAngle, Math.PI / 2 - arc.StartAngle);
		}

		/// <summary>
		/// With the axes swapped, the rotation becomes pi/2 - rotation and the parameter t becomes -t.
		/// </summary>
		public static Ellipse _Mirror(this Ellipse ellipse, Plane plane)
		{
			NXMatrix matrix = ellipse._OwningPart().NXMatrices.Create(ellipse.Matrix._Orientation()._Mirror(plane));
			// For example, parameters 0 to 1 become -1 to 0.
			return ellipse._OwningPart().Curves.CreateEllipse(((Position)ellipse.CenterPoint)._Mirror(plane), ellipse.MajorRadius, ellipse.MinorRadius,
				-ellipse.EndAngle, -ellipse.StartAngle, Math.PI / 2 - ellipse.RotationAngle, matrix);
		}

		/// <summary>
		/// With the axes swapped, the rotation becomes pi/2 - rotation and the span in Y is negated.
		/// </summary>
		public static Parabola _Mirror(this Parabola parabola, Plane plane)
		{
			NXMatrix matrix = parabola._OwningPart().NXMatrices.Create(parabola.Matrix._Orientation()._Mirror(plane));
			return parabola._OwningPart().Curves.CreateParabola(((Position)parabola.CenterPoint)._Mirror(plane), parabola.FocalLength,
				-parabola.MaximumDY, -parabola.MinimumDY, Math.PI / 2 - parabola.RotationAngle, matrix);
		}
	}
}
