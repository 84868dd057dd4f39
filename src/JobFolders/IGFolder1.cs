/*
 * Declares job-folder path lookups as strings. Fixed locations are properties, and locations that
 * depend on an operation are methods taking that operation. IGFolderWithWelvanixNumber extends
 * these lookups with WelvanixNumber and Customer.
 */
using System;

namespace TalvaZa.JobFolders
{
    public interface IGFolder1
    {
        String Master { get; }
        String DesignInformationFolder { get; }
        String LayoutFolder { get; }
        String GrippersFolder { get; }
        String GripperPath { get; }
        String MathDataFolder { get; }
        String OutgoingFolder { get; }
        String StripControl { get; }
        String JobNumber { get; }
        String Simulation { get; }
        String SurfacesFolder { get; }
        String StockListFolder { get; }
        String SimulationFolder { get; }
        String JobFolder { get; }

        String Strip(String operation);
        String Blank(String operation);
        String Press(String pressOperation);
        String Layout(String operation);
        String Detail(String detailOperation, String detail);
        /// <summary>
        /// Unlike the two-argument overload, the folder operation and the detail operation are
        /// passed separately, so they need not match.
        /// </summary>
        String Detail(String folderOperation, String detailOperation, String detail);
        String FolderOp(String operation);
        String DiesetControl(String operation);
    }

    /// <summary>
    /// Adds WelvanixNumber and Customer on top of the IGFolder1 paths.
    /// </summary>
    public interface IGFolderWithWelvanixNumber : IGFolder1
    {
        String WelvanixNumber { get; }
        String Customer { get; }
    }
}
