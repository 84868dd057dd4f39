/*
 * Empty validator whose checks come only from attributes: a drawing-sheet PreCheck and a
 * titles/values DesignCheck, both matched with Contain.
 */
using NXOpen;
using TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces;

namespace TalvaZa.UFuncs.DesignCheck.Validators
{
    [DrawingSheet("Burnouts_DrawingSheetName", CheckType.PreCheck, AttributeCheckType.Contain)]
    [Values("Burnouts_Titles_1", "Burnouts_Values_1", AttributeCheckType.Contain, CheckType.DesignCheck)]
    public class Burnouts : IBaseValidator        
    {

    }
}
