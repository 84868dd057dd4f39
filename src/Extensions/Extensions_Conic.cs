/*
 * Turns a conic's X and Y axis directions into a Snap Orientation and drops the conic's origin
 * point.
 */
using NXOpen;
using Snap;
using Snap.NX;

namespace TalvaZa.Extensions
{
    public static class Extensions_Conic
    {
        public static Orientation _Orientation(this Conic conic)
        {
            conic.GetOrientation(out Point3d _, out Vector3d vector_XAxis, out Vector3d vector_YAxis);
            return new Orientation(vector_XAxis, vector_YAxis);
        }
    }
}
