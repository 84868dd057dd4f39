using NXOpen;
using Snap;
using TalvaZa.Equality;

namespace TalvaZa.Extensions
{
    public static class Extensions_Position
    {
        /// <summary>
        /// Each coordinate within the tolerance, as <see cref="EqualityPosition"/> compares them.
        /// </summary>
        public static bool _IsEqualTo(this Position position1, Position position2, double tolerance = EqualityPosition.DefaultTolerance) =>
            new EqualityPosition(tolerance).Equals(position1, position2);

        public static bool _IsEqualTo(this Vector vector1, Vector vector2, double tolerance = EqualityPosition.DefaultTolerance) =>
            new Position(vector1.Array)._IsEqualTo(new Position(vector2.Array), tolerance);

        public static Position _MidPoint(this Position position1, Position position2) => position1 + (position2 - position1) / 2;

        public static Position _MidPoint(this Point3d point1, Point3d point2) => ((Position)point1)._MidPoint(point2);

        /// <summary>
        /// A position in the coordinates of one component, mirrored across the plane (in absolute)
        /// and given in the coordinates of the other.
        /// </summary>
        public static Position _MirrorMap(this Position position, Snap.Geom.Surface.Plane plane, NXOpen.Assemblies.Component fromComponent, NXOpen.Assemblies.Component toComponent) =>
            position._MapFromComponentToAbsolute(fromComponent)._Mirror(plane)._MapFromCsysToCsys(Position.Origin, Orientation.Identity, toComponent._Origin(), toComponent._Orientation());

        public static Position _MirrorMap(this Point3d point, Snap.Geom.Surface.Plane plane, NXOpen.Assemblies.Component fromComponent, NXOpen.Assemblies.Component toComponent) =>
            ((Position)point)._MirrorMap(plane, fromComponent, toComponent);
    }
}
