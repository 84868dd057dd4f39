using Snap;
using Orientation = Snap.Orientation;

namespace TalvaZa.Extensions
{
	public static class Extensions_Orientation
	{
		/// <summary>
		/// Map the orientation of one coordinate system to another. The two coordinate systems can have completely different origins.
		/// </summary>
		public static Orientation _MapCsysToCsys(this Orientation orientation, NXOpen.CoordinateSystem inputCsys, NXOpen.CoordinateSystem outputCsys)
		{
			Vector AxisXTransformed = Snap.NX.CoordinateSystem.MapCsysToCsys(orientation.AxisX, (Snap.NX.CoordinateSystem)inputCsys, (Snap.NX.CoordinateSystem)outputCsys);
			Vector AxisYTransformed = Snap.NX.CoordinateSystem.MapCsysToCsys(orientation.AxisY, (Snap.NX.CoordinateSystem)inputCsys, (Snap.NX.CoordinateSystem)outputCsys);
			return new Orientation(AxisXTransformed, AxisYTransformed);
		}
	}
}
