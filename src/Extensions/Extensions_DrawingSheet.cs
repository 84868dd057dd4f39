/*
 * Wraps two UF drawing calls for a drawing sheet identified by its tag: one updates the sheet's
 * out-of-date views, and the other reports whether the sheet is out of date.
 */
using NXOpen.Drawings;

namespace TalvaZa.Extensions
    {
    public static class Extensions_DrawingSheet
        {
        public static void _UpdateOutOfDateViews(this DrawingSheet drawingSheet)
            {
            NXOpen.UF.UFSession.GetUFSession().Draw.UpdOutOfDateViews(drawingSheet.Tag);
            }
        public static bool _IsOutOfDate(this DrawingSheet drawingSheet)
            {
            NXOpen.UF.UFSession.GetUFSession().Draw.IsObjectOutOfDate(drawingSheet.Tag, out var isOutOfDate);
            return isOutOfDate;
            }
        }
    }
