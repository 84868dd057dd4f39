using System;
using Snap;

namespace TalvaZa.Extensions
{
    public static class Extensions_Vector
    {
        public static double _DotProduct(this Vector vector1, Vector vector2) => vector1 * vector2;

        public static double _MagnitudeLength(this Vector vector) => Vector.Norm(vector);

        public static Vector _UnitVector(this Vector vector) => vector.Unitize();

        /// <summary>
        /// A direction in the coordinates of one component, mirrored across the plane and given in
        /// the coordinates of the other.
        /// </summary>
        public static Vector _MirrorMap(this Vector vector, Snap.Geom.Surface.Plane plane, NXOpen.Assemblies.Component fromComponent, NXOpen.Assemblies.Component toComponent) =>
            vector._MapFromComponentToAbsolute(fromComponent)._Mirror(plane)._MapFromCsysToCsys(Orientation.Identity, toComponent._Orientation());

        public static Vector _MirrorMap(this NXOpen.Vector3d vector, Snap.Geom.Surface.Plane plane, NXOpen.Assemblies.Component fromComponent, NXOpen.Assemblies.Component toComponent) =>
            ((Vector)vector)._MirrorMap(plane, fromComponent, toComponent);

        public static bool _IsPerpendicularTo(this Vector vector1, Vector vector2, double tolerance) =>
            Math.Abs(vector1._UnitVector()._DotProduct(vector2._UnitVector())) <= tolerance;

        public static bool _IsParallelTo(this Vector vector1, Vector vector2, double tolerance)
        {
            Globals.TheUFSession.Vec3.IsParallel(vector1.Array, vector2.Array, tolerance, out int isParallel);
            return isParallel == 1;
        }

        /// <summary>
        /// X along the first vector and Z along the second, which must be perpendicular to it.
        /// </summary>
        public static Orientation _CreateOrientationXVectorZVector(this Vector xVector, Vector zVector) =>
            new Orientation(xVector._UnitVector(), Vector.Cross(zVector, xVector)._UnitVector(), zVector._UnitVector());

        /// <summary>
        /// Y along the first vector and Z along the second, which must be perpendicular to it.
        /// </summary>
        public static Orientation _CreateOrientationYVectorZVector(this Vector yVector, Vector zVector) =>
            new Orientation(Vector.Cross(yVector, zVector)._UnitVector(), yVector._UnitVector(), zVector._UnitVector());
    }
}
