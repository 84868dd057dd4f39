/*
 * Gets the faces an offset-face feature was defined on by opening its edit builder and keeping the
 * Face objects in its face collector.
 */
using NXOpen;
using NXOpen.Features;
using System.Linq;

namespace TalvaZa.Extensions
{
	public static class Extensions_OffsetFace
	{
		public static bool _TryGetDefiningFaces(this OffsetFace offsetFace, out Face[] faces)
		{
			Part owningPart = (Part)offsetFace.OwningPart;
			OffsetFaceBuilder builder = owningPart.Features.CreateOffsetFaceBuilder(offsetFace);
			using (builder._Using())
			{
				faces = builder.FaceCollector.GetObjects().OfType<Face>().ToArray();
				// False means the collector held no Face objects.
				return faces.Length != 0;
			}
		}
	}
}
