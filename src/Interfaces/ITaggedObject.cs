/*
 * Exposes an object's NX tag, its wrapped tagged object and its owning session.
 */
using NXOpen;

namespace TalvaZa.Interfaces
{
    public interface ITaggedObject
    {
        Tag Tag { get; }
        NXOpen.TaggedObject _TaggedObject { get; }

        ISession OwningSession { get; }
    }
}
