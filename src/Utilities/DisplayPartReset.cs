using System;
using NXOpen;

namespace TalvaZa.Utilities
{
    /// <summary>
    /// A class that resets the display part to the part that was active when this object was created when the object is disposed.
    /// Should be used in a using statement.
    /// </summary>
    public class DisplayPartReset : IDisposable
    {
        /// <summary>
        /// Captured once at construction and never changed, so Dispose always restores this part
        /// even if other code switched the display part in between.
        /// </summary>
        private readonly Part _originalDisplayPart;

        /// <summary>
        /// Captures the current display part on construction.
        /// </summary>
        public DisplayPartReset()
        {
            // Throws before any switch happens, so the part-taking constructor never changes the
            // display part when none is open.
            if (Globals._DisplayPart == null) throw new Exception("No display part.");
            _originalDisplayPart = Globals._DisplayPart;
        }

        /// <summary>
        /// Captures the current display part and then sets the display part to the given part.
        /// </summary>
        /// <param name="part">The part to set as the display part.</param>
        public DisplayPartReset(Part part) : this()
        {
            Globals._DisplayPart = part;
        }

        /// <summary>
        /// Resets the display part to the part that was active when this object was created.
        /// </summary>
        public void Dispose() => Globals._DisplayPart = _originalDisplayPart;
    }
}
