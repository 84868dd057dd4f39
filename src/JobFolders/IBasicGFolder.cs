/*
 * Resolves job-folder directories and part-file paths as strings. Fixed locations are properties,
 * and locations that depend on an operation are methods taking that operation. IsValidDetail
 * accepts either a loaded Part or a path string.
 */
using NXOpen;

namespace TalvaZa.JobFolders
{
    public interface IBasicGFolder
    {
        string CustomerNumber { get; }
        string JobDirectory { get; }
        string DesignInformationDirectory { get; }
        string OutgoingDirectory { get; }
        string StocklistDirectory { get; }
        string StripPart(string operation);
        string Strip010Part { get; }
        string Strip900Part { get; }
        string BlankPart(string operation);
        string StripControlPart { get; }
        string LayoutDirectory { get; }
        string SimulationPart { get; }
        string SimulationDirectory { get; }
        string SimulationDataDirectory { get; }
        string MathDataDirectory { get; }
        string DetailPart(string operation, string number);
        /// <summary>
        /// Takes the directory operation apart from the detail operation, so the two need not be
        /// the same.
        /// </summary>
        string DetailPart(string operationDirectory, string detailOperation, string number);
        string LayoutPart(string operation);
        string Layout010Part { get; }
        string PressAssemblyPart(string operation);
        string OperationDirectory(string operation);
        bool IsValidDetail(Part part);
        bool IsValidDetail(string partPath);
        string GrippersDirectory { get; }
        string GrippersPart { get; }
        string MasterPart { get; }
        string HistoryPart { get; }
    }
}
