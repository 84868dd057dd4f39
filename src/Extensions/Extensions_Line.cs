/*
 * Extensions on NXOpen.Line that give Snap positions, direction vectors, a perpendicular test and
 * a copy.
 */
using NXOpen;
using Snap;

namespace TalvaZa.Extensions
{
	public static class Extensions_Line
	{
		public static bool _IsPerpendicularTo(this Line line1, Line line2) => _Direction(line1)._IsPerpendicularTo(_Direction(line2), 0.0001);
		public static global::NXOpen.Line _Copy(this global::NXOpen.Line line)
		{
			// Occurrences are refused, and the copy is created in the line's owning part.
			if (line.IsOccurrence) throw new System.ArgumentException("Cannot copy line that is an occurrence.", nameof(line));
			return line._OwningPart().Curves.CreateLine(_StartPoint(line), _EndPoint(line));
		}
		/// <summary>
		/// End is subtracted from start here, which is the opposite sign of _Normal. The
		/// perpendicular test does not depend on that sign.
		/// </summary>
		public static Vector _Direction(this Line line) => (_StartPoint(line) - _EndPoint(line));
		public static Vector _Normal(this Line line) => (Position)line.EndPoint - (Position)line.StartPoint;
		public static Position _StartPoint(this Line line) => (Position)line.StartPoint;
		public static Position _EndPoint(this Line line) => (Position)line.EndPoint;
	}
}
