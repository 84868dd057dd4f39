/*
 * Resolves job-folder paths and job facts such as the customer and IsProgDie. Paths that depend on
 * an operation are methods taking that operation. Detail has one overload for a string detail
 * number and one for an int.
 */
using System;

namespace TalvaZa.JobFolders
{
    public interface IGFolder
    {
        string Master { get; }
        string DesignInformationFolder { get; }
        string LayoutFolder { get; }
        string GrippersFolder { get; }
        string GripperPath { get; }
        string MathDataFolder { get; }
        string OutgoingFolder { get; }
        string StripControl { get; }
        string ProcessSimDataDesign { get; }
        string CustomerNumber { get; }
        string Customer { get; }
        string Simulation { get; }
        string SurfacesFolder { get; }
        string StockListFolder { get; }
        Boolean IsProgDie { get; }
        string SimulationFolder { get; }
        string JobFolder { get; }

        string Strip(string operation);
        string Blank(string operation);
        string Press(string operation);
        string Layout(string operation);
        string Detail(string operation, string number);

        /// <summary>
        /// Integer counterpart of the string-number Detail overload; how the number is formatted is
        /// left to the implementation.
        /// </summary>
        string Detail(string operation, int number);
        string FolderOp(string operation);
        string DiesetControl(string operation);
    }
}
