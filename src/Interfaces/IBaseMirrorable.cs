/*
 * Declares an empty generic interface; implementing it adds no members.
 */
namespace TalvaZa.Interfaces
{
    public interface IBaseMirrorable<T>
    {
    }
}
