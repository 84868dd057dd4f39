/*
 * Passes a part when one of its drawing sheets is named after an entry under a configured key,
 * either by exact name or by substring.
 */
using System;
using System.Linq;
using NXOpen;
using NXOpen.Drawings;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public class DrawingSheetAttribute : BaseAttribute
    {
        public string DrawingSheetHeader { get; }

        public AttributeCheckType ValueAttributeCheckType { get; }

        public DrawingSheetAttribute(string drawingSheetHeader,
            CheckType checkType = CheckType.PreCheck, AttributeCheckType valueAttributeCheckType = AttributeCheckType.Contain) : base(checkType)
        {
            DrawingSheetHeader = drawingSheetHeader;
            ValueAttributeCheckType = valueAttributeCheckType;
        }

        public override bool Check(Part part)
        {
            // Every configured name is paired with every sheet. Match needs a name that is equal
            // when case is ignored. Contain needs the lowered sheet name to hold the lowered
            // entry, so entry "detail" passes sheet "SH1_DETAIL". A part with no sheets, or a key
            // with no entries, gives false. Because && binds tighter than ||, each test applies
            // only under its own mode.
            return
                (from possibleSheet in Model.Ucf[DrawingSheetHeader]
                    from DrawingSheet sheet in part.DrawingSheets
                    select new {possibleSheet, sheet}
                    into c
                    where
                    ValueAttributeCheckType == AttributeCheckType.Match &&
                    string.Equals(c.possibleSheet, c.sheet.Name, StringComparison.CurrentCultureIgnoreCase)
                    ||
                    ValueAttributeCheckType == AttributeCheckType.Contain &&
                    c.sheet.Name.ToLower().Contains(c.possibleSheet.ToLower())
                    select c.possibleSheet).Any();
        }

        public override string ErrorMessage => "Part did not have a proper drawing sheet name.";
    }
}
