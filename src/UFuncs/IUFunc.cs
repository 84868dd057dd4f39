using NXOpen;

namespace TalvaZa.UFuncs
{
    public interface IUFunc
    {
        /// <summary>
        /// Tells NX when this library may be unloaded after the command runs.
        /// </summary>
        Session.LibraryUnloadOption UnloadOption { get; }

        void Execute();

        void Initialize();

        bool IsExecuted { get; set; }
        bool CancelExecute { get; set; }
        bool IsInitialized { get; set; }
    }
}
