/*
 * Builds file and folder paths inside a job folder from its JobPath and JobNumber, and scans its
 * op folders for main assemblies. Op folders are named JobNumber-op. The per-part export paths
 * parse the part leaf as three dash-separated number groups and take the middle group as the op.
 * The file then goes in an export subfolder of that op folder. _FolderOps filters the job
 * directory's subfolders, _Assembly000Paths lists the -000.prt files in each, and
 * _FullyLoadGFolderAssembly loads those assemblies and collects their parts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TalvaZa.JobFolders;
using NXOpen;

namespace TalvaZa.Extensions
{
    public static class Extensions_IBasicJobFolder
    {
        /// <summary>
        /// Example: JobPath P and JobNumber 123 with op 010 give P\123-010. The op is inserted as
        /// given, so 10 and 010 produce different folders.
        /// </summary>
        public static string _FolderOp(this IBasicJobFolder jobFolder, string op) =>
            $@"{jobFolder.JobPath}\{jobFolder.JobNumber}-{op}";

        /// <summary>
        /// With the same values and detail 005 the result is P\123-010\123-010-005.prt.
        /// </summary>
        public static string _Detail(this IBasicJobFolder jobFolder, string op, string detailNumber) => $@"{jobFolder._FolderOp(op)}\{jobFolder.JobNumber}-{op}-{detailNumber}.prt";

        public static string _Data_Stp_See3dDataPath(this IBasicJobFolder jobFolder, Part part) => jobFolder._Data_Stp_See3dDataPath(part.Leaf);

        /// <summary>
        /// The leaf must be digits-digits-digits, else InvalidOperationException with no message.
        /// Only the middle group is used, and the job number comes from jobFolder, not from the
        /// leaf's first group. Leaf 123-010-005 in job 123 gives
        /// P\123-010\123-010-Step-See-3D-Data\123-010-005.stp.
        /// </summary>
        public static string _Data_Stp_See3dDataPath(this IBasicJobFolder jobFolder, string partLeaf)
        {
            var match = Regex.Match(partLeaf, @"^(?<customerNum>\d+)-(?<opNum>\d+)-(?<detailNum>\d+)$");
            if (!match.Success)
                throw new InvalidOperationException();
            var opNum = match.Groups["opNum"].Value;
            return $@"{jobFolder._FolderOp(opNum)}\{jobFolder.JobNumber}-{opNum}-Step-See-3D-Data\{partLeaf}.stp";
        }

        public static string _Data_Dwg_BurnoutPath(this IBasicJobFolder jobFolder, Part part) => jobFolder._Data_Dwg_BurnoutPath(part.Leaf);

        /// <summary>
        /// Same leaf rule; the file goes in the op's Dwg-Burnouts subfolder with a .dwg extension.
        /// </summary>
        public static string _Data_Dwg_BurnoutPath(this IBasicJobFolder jobFolder, string partLeaf)
        {
            var match = Regex.Match(partLeaf, @"^(?<customerNum>\d+)-(?<opNum>\d+)-(?<detailNum>\d+)$");
            if (!match.Success)
                throw new InvalidOperationException();
            var opNum = match.Groups["opNum"].Value;
            return $@"{jobFolder._FolderOp(opNum)}\{jobFolder.JobNumber}-{opNum}-Dwg-Burnouts\{partLeaf}.dwg";
        }

        public static string _Data_Pdf_4ViewPath(this IBasicJobFolder jobFolder, Part part) => jobFolder._Data_Pdf_4ViewPath(part.Leaf);

        /// <summary>
        /// Same leaf rule; the file goes in the op's Pdf-4-Views subfolder as a .pdf.
        /// </summary>
        public static string _Data_Pdf_4ViewPath(this IBasicJobFolder jobFolder, string partLeaf)
        {
            var match = Regex.Match(partLeaf, @"^(?<customerNum>\d+)-(?<opNum>\d+)-(?<detailNum>\d+)$");
            if (!match.Success)
                throw new InvalidOperationException();
            var opNum = match.Groups["opNum"].Value;
            return $@"{jobFolder._FolderOp(opNum)}\{jobFolder.JobNumber}-{opNum}-Pdf-4-Views\{partLeaf}.pdf";
        }

        public static string _Data_Stp_999Path(this IBasicJobFolder jobFolder, Part part) => jobFolder._Data_Stp_999Path(part.Leaf);

        /// <summary>
        /// Same leaf rule; the file goes in the op's Step-999s subfolder as a .stp.
        /// </summary>
        public static string _Data_Stp_999Path(this IBasicJobFolder jobFolder, string partLeaf)
        {
            var match = Regex.Match(partLeaf, @"^(?<customerNum>\d+)-(?<opNum>\d+)-(?<detailNum>\d+)$");
            if (!match.Success)
                throw new InvalidOperationException();
            var opNum = match.Groups["opNum"].Value;
            return $@"{jobFolder._FolderOp(opNum)}\{jobFolder.JobNumber}-{opNum}-Step-999s\{partLeaf}.stp";
        }

        public static string _Data_Stp_000Path(this IBasicJobFolder jobFolder, Part part) => jobFolder._Data_Stp_000Path(part.Leaf);

        /// <summary>
        /// Here the last group must be literally 000: 123-010-000 passes and goes to the Step-000s
        /// subfolder, while 123-010-005 throws.
        /// </summary>
        public static string _Data_Stp_000Path(this IBasicJobFolder jobFolder, string partLeaf)
        {
            var match = Regex.Match(partLeaf, @"^(?<customerNum>\d+)-(?<opNum>\d+)-000$");
            if (!match.Success)
                throw new InvalidOperationException();
            var opNum = match.Groups["opNum"].Value;
            return $@"{jobFolder._FolderOp(opNum)}\{jobFolder.JobNumber}-{opNum}-Step-000s\{partLeaf}.stp";
        }

        public static string _Data_X_t_CastingPath(this IBasicJobFolder jobFolder, Part part) => jobFolder._Data_X_t_CastingPath(part.Leaf);

        /// <summary>
        /// Same leaf rule; the file goes in the op's Parasolids-Castings subfolder as a .x_t.
        /// </summary>
        public static string _Data_X_t_CastingPath(this IBasicJobFolder jobFolder, string partLeaf)
        {
            var match = Regex.Match(partLeaf, @"^(?<customerNum>\d+)-(?<opNum>\d+)-(?<detailNum>\d+)$");
            if (!match.Success)
                throw new InvalidOperationException();
            var opNum = match.Groups["opNum"].Value;
            return $@"{jobFolder._FolderOp(opNum)}\{jobFolder.JobNumber}-{opNum}-Parasolids-Castings\{partLeaf}.x_t";
        }

        public static string _Data_Stp_DetailPath(this IBasicJobFolder jobFolder, Part part) => jobFolder._Data_Stp_DetailPath(part.Leaf);

        /// <summary>
        ///     Returns the path to the DETAIL step model in the Step-Details folder.
        /// </summary>
        public static string _Data_Stp_DetailPath(this IBasicJobFolder jobFolder, string partLeaf)
        {
            var match = Regex.Match(partLeaf, @"^(?<customerNum>\d+)-(?<opNum>\d+)-(?<detailNum>\d+)$");
            if (!match.Success)
                throw new InvalidOperationException();
            var opNum = match.Groups["opNum"].Value;
            return $@"{jobFolder._FolderOp(opNum)}\{jobFolder.JobNumber}-{opNum}-Step-Details\{partLeaf}.stp";
        }

        /// <summary>
        /// Lists immediate subdirectories only, as full paths. Directory.GetDirectories throws
        /// DirectoryNotFoundException if JobPath does not exist.
        /// </summary>
        public static IEnumerable<string> _Directories(this IBasicJobFolder jobFolder) =>
                Directory.GetDirectories(jobFolder.JobPath);

        /// <summary>
        /// Keeps subfolders whose name starts with JobNumber- and whose text after the last dash
        /// parses as an int. For job 123, 123-010 and 123-x-010 are kept, while 123-Data and
        /// 123-010-old are dropped. GetFileNameWithoutExtension drops text after a final dot, so
        /// 123-010.bak is judged as 123-010.
        /// </summary>
        public static IEnumerable<string> _FolderOps(this IBasicJobFolder jobFolder) =>
            jobFolder._Directories()
                     .Select(directory => (directory, directoryName: System.IO.Path.GetFileNameWithoutExtension(directory)))
                     .Where(c => c.directoryName.StartsWith(jobFolder.JobNumber + "-"))
                     .Select(c => (c.directory, c.directoryName, lastIndex: c.directoryName.LastIndexOf('-')))
                     .Select(c => (c.directory, c.directoryName, c.lastIndex, op: c.directoryName.Substring(c.lastIndex + 1)))
                     .Where(c => int.TryParse(c.op, out var _))
                     .Select(c => c.directory);

        /// <summary>
        ///     Gets the paths of all main assembly files (name ends with "-000.prt") from
        ///     each op folder.
        /// </summary>
        public static IEnumerable<string> _Assembly000Paths(this IBasicJobFolder folder) =>
            folder._FolderOps()
                  .Select(opFolder => (opFolder,
                      partFiles: Directory.GetFiles(opFolder, "*-000.prt",
                          SearchOption.TopDirectoryOnly)))
                  .SelectMany(c => c.partFiles, (c, partFile) => partFile);

        /// <summary>
        ///     Returns all parts loaded in a fully loaded assembly of each individual
        ///     op folder.
        /// </summary>
        public static IEnumerable<Part> _FullyLoadGFolderAssembly(this IBasicJobFolder folder)
        {
            // Parts go into a set, so a part reached from several op assemblies is returned once.
            // All assemblies are loaded before the method returns, not while the result is
            // enumerated.
            ISet<Part> partSet = new HashSet<Part>();
            foreach (var assembly000Path in folder._Assembly000Paths())
            {
                // Each -000 assembly is fully loaded first. Its Part is then looked up, and the
                // root component's descendant parts are added.
                Globals.TheSession._FullyLoadAssembly(assembly000Path);
                Part assemblyPart = Globals.TheSession._FindOrLoadPart(assembly000Path);
                foreach (Part part in assemblyPart.ComponentAssembly.RootComponent._DescendantParts())
                    partSet.Add(part);
            }
            return partSet;
        }

        private static string _FolderDirectory(IBasicJobFolder jobFolder, params string[] directoryLeaves)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Passes several spellings of the design-information folder name to _FolderDirectory as
        /// candidate leaves.
        /// </summary>
        public static string _DesignInformationDirectory(this IBasicJobFolder jobFolder) => _FolderDirectory(jobFolder, "Design Information",
            "DesignInformation",
            "Design-Information",
            "Design_Information",
            "DesignInfo",
            "Design Info",
            "Design-Info",
            "Design_Info");

        public static string _LayoutDirectory(this IBasicJobFolder jobFolder) => "";

        /// <summary>
        /// Passes the candidate leaf names for the stock-list folder in the same way.
        /// </summary>
        public static string _StockListDirectory(this IBasicJobFolder jobFolder) => _FolderDirectory(jobFolder, "NX Stocklist",
            "stockCheckKickoffLists",
            "NX-Stocklist",
            "NX_Stocklist",
            "NXStocklist");

        public static string _OutgoingDirectory(this IBasicJobFolder jobFolder) => _FolderDirectory(jobFolder, "Outgoing",
            "outgoingData");
    }
}
