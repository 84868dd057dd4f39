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
					// Any other curve type is copied by the mirror transform of the plane.
					return Snap.NX.Curve.Wrap(original.Tag).Copy(plane._CreateMirrorTransformation());
			}
		}
		public static CurveDumbRule _Mirror(this CurveDumbRule original, Plane plane)
		{
			original.GetData(out Curve[] dumbCurves);
			Curve[] mirrorCurves = new Curve[dumbCurves.Length];

			// Mirrors made so far are kept so they can be deleted if a later curve fails.
			System.Collections.Generic.IList<global::NXOpen.Curve> mirrorCurveAttempts = new System.Collections.Generic.List<global::NXOpen.Curve>();
			try
			{
				// Copy curves
				for (int i = 0; i < mirrorCurves.Length; i++)
					switch (dumbCurves[i])
					{
						case NXOpen.Line line:
							mirrorCurveAttempts.Add(line._Mirror(plane));
							break;
						case NXOpen.Arc arc:
							mirrorCurveAttempts.Add(arc._Mirror(plane));
							break;
						default:
							// Only lines and arcs are supported, and any other curve rolls back
							// the copies already made.
							throw new InvalidOperationException();
					}
				// The new rule goes in the part that owns the first mirrored curve; with no curves
				// indexing throws, which is caught and rethrown.
				return mirrorCurveAttempts[0]._OwningPart().ScRuleFactory.CreateRuleCurveDumb(mirrorCurveAttempts.ToArray());
			}
			catch
			{
				foreach (var attempt in mirrorCurveAttempts)
					Snap.NX.NXObject.Delete((Snap.NX.NXObject)attempt);
				throw;
			}
		}
		public static CurveChainRule _Mirror(this CurveChainRule original, Plane plane)
		{
			original.GetData(out Curve startCurve, out Curve endCurve, out bool isChainClosed, out double gapTolerance);
			// At least one end curve is needed to find the part that gets the new rule.
			if (startCurve == null && endCurve == null)
				throw new ArgumentException("Could not find owning part.");
			Part part = (startCurve != null ? startCurve._OwningPart() : endCurve._OwningPart());
			global::NXOpen.Curve newStartCurve = null;
			global::NXOpen.Curve newEndCurve = null;
			if (startCurve != null)
				newStartCurve = startCurve._Mirror(plane);
			if (endCurve != null)
				newEndCurve = endCurve._Mirror(plane);
			return part.ScRuleFactory.CreateRuleCurveChain(newStartCurve, newEndCurve, isChainClosed, gapTolerance);
		}
	}
}
