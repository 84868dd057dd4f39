using System;
using NXOpen;

namespace TalvaZa.Utilities
{
    /// <summary>
    /// A class that locks the NX session and then unlocks it when the object is disposed.
    /// Should be declared in a using statement.
    /// </summary>
    public class LockNX : IDisposable
    {
        private readonly UI.Status _startingLockAccess;
        private readonly UI _theUiSession;

        /// <summary>
        /// Uses the default UI session, locks the access to it for the life of this object, and then unlocks it when the object is disposed.
        /// </summary>
        public LockNX() : this(Globals.TheUISession)
        {
        }
        /// <summary>
        /// Uses the provided UI session, locks the access to it for the life of this object, and then unlocks it when the object is disposed.
        /// </summary>
        /// <param name="theUiSession">The UI session.</param>
        public LockNX(UI theUiSession)
        {
            _theUiSession = theUiSession;
            // The starting status is kept so that nested locks restore the outer state instead of
            // always unlocking.
            _startingLockAccess = _theUiSession.AskLockStatus();
            _theUiSession.LockAccess();
        }
        public void Dispose()
        {
            // Locked at start stays locked, Unlocked at start is unlocked, and any other status
            // returns and leaves access locked.
            switch (_startingLockAccess)
            {
                case UI.Status.Locked:
                    _theUiSession.LockAccess();
                    break;
                case UI.Status.Unlocked:
                    _theUiSession.UnlockAccess();
                    break;
                default:
                    return;
            }
        }
    }
}
