/*
 * Flattens a Matrix3x3 into nine doubles, row by row, from Xx through Zz.
 */
using NXOpen;

namespace TalvaZa.Extensions
{
	public static class Extensions_Matrix3x3
	{
		public static double[] _Array(this Matrix3x3 matrix3X3) => new[] { matrix3X3.Xx, matrix3X3.Xy, matrix3X3.Xz, matrix3X3.Yx, matrix3X3.Yy, matrix3X3.Yz, matrix3X3.Zx, matrix3X3.Zy, matrix3X3.Zz };
	}
}
