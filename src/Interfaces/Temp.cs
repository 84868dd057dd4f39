/*
 * Declares an empty public class with no members.
 */
namespace TalvaZa.Interfaces
{
    public class Temp
    {
    }
}
