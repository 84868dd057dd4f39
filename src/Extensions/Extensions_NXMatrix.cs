/*
 * Reads an NXMatrix's Element as a Snap Orientation, its axes or a flat array. _Copy creates a new
 * NXMatrix with the same element in the same owning part.
 */
using Snap;

namespace TalvaZa.Extensions
{
	public static class Extensions_NXMatrix
	{
		public static Orientation _Orientation(this NXOpen.NXMatrix nxMatrix) => (Orientation)nxMatrix.Element;
		public static Vector _AxisX(this NXOpen.NXMatrix nxMatrix) => nxMatrix._Orientation().AxisX;
		public static Vector _AxisY(this NXOpen.NXMatrix nxMatrix) => nxMatrix._Orientation().AxisY;
		public static Vector _AxisZ(this NXOpen.NXMatrix nxMatrix) => nxMatrix._Orientation().AxisZ;
		public static NXOpen.NXMatrix _Copy(this NXOpen.NXMatrix nxMatrix) => nxMatrix._OwningPart().NXMatrices.Create(nxMatrix.Element);
		public static double[] _Array(this NXOpen.NXMatrix nxMatrix) => nxMatrix.Element._Array();
	}
}
