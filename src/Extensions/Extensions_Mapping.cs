/*
 * Maps positions, vectors and orientations between coordinate systems given as a Snap origin and
 * orientation. Every overload reduces to _MapFromCsysToCsys: it first builds absolute coordinates
 * from the input axes, then projects them onto the output axes with dot products. The component
 * overloads take the component's origin and orientation, and the vector overloads ignore origins.
 */
using Snap;

namespace TalvaZa.Extensions
{
	/// <summary>
	/// A collection of supplemental extensions for the mapping of one point to another.
	/// </summary>
	public static class Extensions_Mapping
	{
		public static Position _MapFromCsysToAbsolute(this Position position, Position origin, Orientation orientation) => _MapFromCsysToCsys(position, origin, orientation, Position.Origin, Orientation.Identity);
		public static Position _MapFromComponentToAbsolute(this Position position, NXOpen.Assemblies.Component component) => _MapFromCsysToAbsolute(position, component._Origin(), component._Orientation());
		public static Vector _MapFromCsysToAbsolute(this Vector vector, Orientation orientation) => _MapFromCsysToCsys(vector, orientation, Orientation.Identity);
		public static Vector _MapFromComponentToAbsolute(this Vector vector, NXOpen.Assemblies.Component component) => _MapFromCsysToAbsolute(vector, component._Orientation());
		/// <summary>
		/// Each axis of the orientation is mapped as a free vector.
		/// </summary>
		public static Orientation _MapFromCsysToAbsolute(this Orientation orientation, Orientation inputOrientation) => new Orientation(orientation.AxisX._MapFromCsysToAbsolute(inputOrientation), orientation.AxisY._MapFromCsysToAbsolute(inputOrientation), orientation.AxisZ._MapFromCsysToAbsolute(inputOrientation));
		public static Orientation _MapFromComponentToAbsolute(this Orientation orientation, NXOpen.Assemblies.Component component) => _MapFromCsysToAbsolute(orientation, component._Orientation());
		public static Position _MapFromCsysToCsys(this Position position,
			Position inputOrigin, Orientation inputOrientation,
			Position outputOrigin, Orientation outputOrientation)
		{
			Vector initialX = inputOrientation.AxisX;
			Vector initialY = inputOrientation.AxisY;
			Vector initialZ = inputOrientation.AxisZ;

			// This gives the absolute point relative to the output origin. With input origin
			// (10,0,0), identity axes and position (1,2,3), the absolute point is (11,2,3).
			Vector point =
				inputOrigin +
				position.X * initialX +
				position.Y * initialY +
				position.Z * initialZ -
				outputOrigin;

			// Vector * Vector here yields the doubles for the Position constructor. Each one is a
			// projection onto an output axis, which inverts the rotation only when those axes are
			// orthonormal.
			return new Position(
				point * outputOrientation.AxisX,
				point * outputOrientation.AxisY,
				point * outputOrientation.AxisZ);
		}
		public static Vector _MapFromCsysToCsys(this Vector vector,
			Orientation inputOrientation,
			Orientation outputOrientation)
		{
			Vector initialX = inputOrientation.AxisX;
			Vector initialY = inputOrientation.AxisY;
			Vector initialZ = inputOrientation.AxisZ;

			// No origins take part, because a vector is unaffected by translation.
			Vector result = vector.X * initialX + vector.Y * initialY + vector.Z * initialZ;

			return new Vector(
				result * outputOrientation.AxisX,
				result * outputOrientation.AxisY,
				result * outputOrientation.AxisZ);
		}
		public static Orientation _MapFromCsysToCsys(this Orientation orientation,
			Orientation inputOrientation,
			Orientation outputOrientation) => new Orientation(
				orientation.AxisX._MapFromCsysToCsys(inputOrientation, outputOrientation),
				orientation.AxisY._MapFromCsysToCsys(inputOrientation, outputOrientation),
				orientation.AxisZ._MapFromCsysToCsys(inputOrientation, outputOrientation));
	}
}
