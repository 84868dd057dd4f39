/*
 * Extension methods on NXOpen curves. Start and end points are read by wrapping the curve's tag in
 * a Snap curve, and the on-line, midpoint and connection tests are all built from those two
 * points. The closed test asks the UF modelling session directly.
 */
using NXOpen;
using Snap;
using System;

namespace TalvaZa.Extensions
{
	public static class Extensions_ICurve
	{
		/// <summary>
		/// Snap wraps curves by tag, so a curve that is not a TaggedObject is rejected with an
		/// ArgumentException, after the null check.
		/// </summary>
		public static Position _StartPoint(this global::NXOpen.ICurve iCurve)
		{
			if (iCurve == null)
				throw new ArgumentNullException(nameof(iCurve));
			if (!(iCurve is TaggedObject t))
				throw new ArgumentException($"Given {nameof(ICurve)} was not a taggedObject. " + iCurve.GetType().Name, nameof(iCurve));
			return Snap.NX.Curve.Wrap(t.Tag).StartPoint;
		}
		public static Position _EndPoint(this global::NXOpen.ICurve iCurve)
		{
			if (iCurve == null)
				throw new ArgumentNullException(nameof(iCurve));
			if (!(iCurve is TaggedObject t))
				throw new ArgumentException($"Given {nameof(ICurve)} was not a taggedObject. " + iCurve.GetType().Name, nameof(iCurve));
			return Snap.NX.Curve.Wrap(t.Tag).EndPoint;
		}
		public static bool _PositionLiesOnLine(this ICurve curve, Position position, double tolerance = 0.001)
		{
			// The unit vectors from each endpoint to the position point in opposite directions
			// only when the position lies between the endpoints. For start (0,0,0), end (2,0,0)
			// and position (1,0,0), aUnit is (1,0,0) and bUnit is (-1,0,0), so the test passes.
			// For position (3,0,0) both are (1,0,0), so the test fails.
			var a = position - _StartPoint(curve);
			var aUnit = a.Unitize();
			var b = position - _EndPoint(curve);
			var bUnit = b.Unitize();

			// Since one is minus the other, this will eliminate the need to check all values.
			for (int i = 0; i < 3; i++)
				if (Math.Abs(aUnit.Array[i] - -bUnit.Array[i]) > tolerance)
					return false;
			return true;
		}
		/// <summary>
		/// Averages the two endpoints, so for an arc this is the chord midpoint, not a point on the
		/// curve.
		/// </summary>
		public static Position _MidPoint(this ICurve curve) => new Position((_StartPoint(curve).X + _EndPoint(curve).X) / 2, (_StartPoint(curve).Y + _EndPoint(curve).Y) / 2, (_StartPoint(curve).Z + _EndPoint(curve).Z) / 2);
		public static bool _IsConnected(this ICurve iCurve1, ICurve iCurve2, double gapTolerance = 0.01)
		{
			// Each axis is checked separately, so the allowed gap is a box, not a sphere. For
			// example, end1 (1,0,0) and start2 (1.005,0,0) connect under the default 0.01.
			bool compare(double d1, double d2) => Math.Abs(d1 - d2) < gapTolerance;
			bool comparePos(Position pos1, Position pos2) => compare(pos1.X, pos2.X) && compare(pos1.Y, pos2.Y) && compare(pos1.Z, pos2.Z);

			var start1 = _StartPoint(iCurve1);
			var end1 = _EndPoint(iCurve1);
			var start2 = _StartPoint(iCurve2);
			var end2 = _EndPoint(iCurve2);

			if (comparePos(start1, start2)) return true;
			if (comparePos(start1, end2)) return true;
			if (comparePos(end1, start2)) return true;
			if (comparePos(end1, end2)) return true;
			return false;
		}
		public static bool _IsClosed(this ICurve iCurve)
		{
			if (!(iCurve is TaggedObject t)) throw new ArgumentException($"Not a tagged object: " + iCurve.GetType().Name);
			// The returned int is 0 or 1. Any other value is treated as an NX error code and
			// raised through NXException.Create.
			int closed = Globals.TheUFSession.Modl.AskCurveClosed(t.Tag);
			switch (closed)
			{
				case 0: // 0 for not closed
					return false;
				case 1: // 1 for closed
					return true;
				default:
					throw NXOpen.NXException.Create(closed);
			}
		}
	}
}
