using NXOpen;
using Snap;
using System;

namespace TalvaZa.Extensions
{
	public static class Extensions_Parabola
	{
		/// <summary>
		/// Create a copy of the parabola.
		/// </summary>
		public static NXOpen.Parabola _Copy(this NXOpen.Parabola parabola)
		{
			// Occurrences are refused before anything is read or created.
			if (parabola.IsOccurrence)
				throw new ArgumentException("Cannot copy parabola that is an occurrence.", nameof(parabola));

			// Get the parabola definition from the curve being copied.
			Position center = parabola.CenterPoint;
			double focalLength = parabola.FocalLength;
			double minimumY = parabola.MinimumDY;
			double maximumY = parabola.MaximumDY;
			double rotation = parabola.RotationAngle;
			// The matrix is copied so that the new parabola does not use the source curve's matrix
			// object.
			NXMatrix matrix = parabola.Matrix._Copy();

			// Create a copy of the supplied parabola.
			return parabola._OwningPart().Curves.CreateParabola(center, focalLength, minimumY, maximumY, rotation, matrix);
		}
	}
}
