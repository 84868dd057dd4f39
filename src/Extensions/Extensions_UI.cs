using TalvaZa.Utilities;
using NXOpen;

namespace TalvaZa.Extensions
{
    public static class Extensions_UI
    {
        /// <summary>
        /// Uses LockNX to lock GUI.
        /// </summary>
        /// <param name="ui">UI object to Lock.</param>
        /// <returns>New LockNX object.</returns>
        public static LockNX _Using_LockNX(this UI ui)
        {
            // Creates a new LockNX on every call; the caller owns it.
            return new LockNX(ui);
        }
    }
}
