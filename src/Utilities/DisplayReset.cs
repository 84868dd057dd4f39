using System;
using NXOpen;
using Session = NXOpen.Session;

namespace TalvaZa.Utilities
{
    /// <summary>
    /// A class that resets the display and work part to the same displays as they were when this object was created.
    /// Should be used in a using statement.
    /// </summary>
    public class DisplayReset : IDisposable
    {
        private Part DisplayPart { get; }
        private Part WorkPart { get; }

        /// <summary>
        /// Captures the current display and work parts.
        /// </summary>
        public DisplayReset()
        {
            // With no display part open, both properties stay null.
            if (Session.GetSession().Parts.Display == null) return;
            // Parts are read through the Snap globals and cast to NXOpen parts.
            DisplayPart = (Part)Snap.Globals.DisplayPart;
            WorkPart = (Part)Snap.Globals.WorkPart;
        }
        /// <summary>
        /// Sets the display and work parts back to the parts as they were when this object was creted.
        /// </summary>
        public void Reset()
        {
            // Nothing is reset when no display part was open at construction, or none is open now.
            if (DisplayPart == null || Session.GetSession().Parts.Display == null) return;
            PartLoadStatus _;
            Session.GetSession().Parts.SetDisplay(DisplayPart, false, false, out _);
            // The work part is restored after the display part, because setting the display also
            // moves the work part.
            Session.GetSession().Parts.SetWork(WorkPart);
        }
        /// <summary>
        /// Sets the display and work parts back to the parts as they were when this object was creted.
        /// </summary>
        public void Dispose()
        {
            Reset();
        }
    }
}
