/*
 * Deletes a tagged object by passing its tag to the UF-level tag delete.
 */
using NXOpen;

namespace TalvaZa.Extensions
{
    public static class Extensions_TaggedObject
    {
        public static void _Delete(this TaggedObject taggedObject)
        {
            taggedObject.Tag._Delete();
        }
    }
}
