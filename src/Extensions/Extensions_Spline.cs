/*
 * Copies a spline through the Snap wrapper. The spline must belong to the current work part and
 * must not be an occurrence.
 */
using System;
using NXOpen;

namespace TalvaZa.Extensions
{
    public static class Extensions_Spline
    {
        public static Spline _Copy(this Spline spline)
        {
            // Ownership is checked by comparing the owning part's tag with the work part's tag.
            if(spline.OwningPart.Tag != Globals._WorkPart.Tag) 
                throw new ArgumentException("Cannot copy spline.", nameof(spline));
            if(spline.IsOccurrence) throw new ArgumentException("Cannot copy spline that is an occurrence.", nameof(spline));

            return (Spline)Snap.NX.Spline.Wrap(spline.Tag).Copy();
        }
    }
}
