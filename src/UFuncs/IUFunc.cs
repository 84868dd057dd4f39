/*
 * Requires each UFunc to state how NX unloads its library.
 */
using NXOpen;

namespace TalvaZa.UFuncs
{
    public partial interface IUFunc
    {
        Session.LibraryUnloadOption UnloadOption { get; }
    }
}
