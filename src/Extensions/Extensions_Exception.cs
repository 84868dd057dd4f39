using System;
using Snap;

namespace TalvaZa.Extensions
{
    public static class Extensions_Exception
    {
        /// <summary>
        /// Writes the message, if any, and the exception to the info window, so errors are printed
        /// rather than propagated to the host.
        /// </summary>
        public static void _PrintException(this Exception exception, string message = null)
        {
            if (message != null) InfoWindow.WriteLine(message);
            InfoWindow.WriteLine(exception.ToString());
        }
    }
}
