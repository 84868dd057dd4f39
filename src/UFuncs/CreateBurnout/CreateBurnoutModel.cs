using System.Linq;
using NXOpen;
using TalvaZa.Extensions;

namespace TalvaZa.UFuncs.CreateBurnout
{
    /// <summary>
    /// A burnout is a part with a burnout material and a drawing sheet named "BURNOUT"
    /// (<see cref="Extensions_Part._IsBurnout"/>); this makes and removes that sheet.
    /// </summary>
    public class CreateBurnoutModel : ICreateBurnoutModel
    {
        private const string BurnoutSheet = "BURNOUT";

        /// <summary>
        /// Whether SelectParts takes every component of the display part instead of the picked ones.
        /// </summary>
        public bool SelectAll { get; set; }

        public Part[] SelectParts() =>
            (SelectAll ? Globals._DisplayPart._Descendants() : Ui.Selection.SelectComponents())
            .Select(component => component.Prototype).OfType<Part>().Distinct().ToArray();

        /// <summary>
        /// A part's own MATERIAL decides, whatever its components carry (1.3.1); a part that has
        /// the sheet already keeps it.
        /// </summary>
        public void CreateBurnout(Part part)
        {
            if (!part._HasBurnoutMaterial() || part._HasDrawingSheet(BurnoutSheet)) return;
            var builder = part.DrawingSheets.DrawingSheetBuilder(null);
            using (new Utilities.Destroyer(builder))
            {
                builder.Name = BurnoutSheet;
                builder.Commit();
            }
        }

        public void DeleteBurnout(Part part) => part._GetDrawingSheetOrNull(BurnoutSheet)?.Tag._Delete();
    }
}
