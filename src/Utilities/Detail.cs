using NXOpen;
using TalvaZa.Extensions;
using TalvaZa.JobFolders;

namespace TalvaZa.Utilities
{
    /// <summary>
    /// Detail numbers of a job.
    /// </summary>
    public static class Detail
    {
        /// <summary>
        /// The path of the next free detail for the part's op: in the upper range for an upper
        /// assembly (upr, ush, usp), else in the lower one.
        /// </summary>
        public static string GetNextDetailNumber(Part part) =>
            GFolder.Create(part)._GetNextDetailPath(part._AskOp(),
                part._IsUpr() || part._IsUsh() || part._IsUsp() ? Constants.AssemblyUprLwr.Upper : Constants.AssemblyUprLwr.Lower);
    }
}
