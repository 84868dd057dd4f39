/*
 * Declares an empty interface; implementing it adds no members or behavior.
 */
namespace TalvaZa.Interfaces
{
    public interface ISession
    {
    }
}
