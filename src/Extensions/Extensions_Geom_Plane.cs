/*
 * Exposes Create.MirrorTransform as an extension method on a Snap plane.
 */
namespace TalvaZa.Extensions
{
    public static class Extensions_Geom_Plane
    {
        public static Snap.Geom.Transform _CreateMirrorTransformation(this Snap.Geom.Surface.Plane plane) => Create.MirrorTransform(plane);
    }
}
