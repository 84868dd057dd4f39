/*
 * Mirrors an NXOpen vector through a Snap plane via Snap.Vector, and copies X, Y, Z into an array.
 */
using Plane = Snap.Geom.Surface.Plane;
using NXOpen;

namespace TalvaZa.Extensions
{
    public static class Extensions_Vector3d
    {
        public static Vector3d _Mirror(this Vector3d original, Plane plane)
            => (Vector3d)new Snap.Vector(original)._Mirror(plane);

        public static double[] _Array(this Vector3d vector3d)
            => new[] { vector3d.X, vector3d.Y, vector3d.Z };
    }
}
