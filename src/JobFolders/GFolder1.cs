/*
 * Finds the job folder that holds a part and builds standard folder and file paths inside it.
 * TryCreate reads regex patterns, one per line, from a settings file and walks the part path's
 * backslash segments from the root outward; the first segment matched by a pattern that has a
 * "job" group ends the job folder. A pattern that also has welvanixJob and customer groups yields
 * a GFolderWithWelvanixNumber instead. Some folders are fixed subpaths; others go through GetPath,
 * which reads a candidate list and probes the disk on each access.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace TalvaZa.JobFolders
{
    #region Classes
    public class GFolder1 : IGFolder1
    {
        private const string GFolderSettingsPath = @"G:\WELVANIX\junk\0Ufunc Testing\GFolderPaths";

        public static bool TryCreate(string partPath, out IGFolder1 folder)
        {
            // The settings file is read on every call, so a missing or unreadable file throws
            // rather than returning false.
            var gFolderRegexes = File.ReadAllLines(GFolderSettingsPath);

            var leafNames = partPath.Split('\\');
            foreach (var leafName in leafNames)
            {
                var leafNameWithoutExtension = Path.GetFileNameWithoutExtension(leafName);

                foreach (var regexValue in gFolderRegexes)
                {
                    // Segments form the outer loop, so a shallow segment matched by any pattern
                    // wins over a deeper one; within a segment, patterns are tried in file order.
                    // Example: "G:\jobs\1234 Acme\Layout\x.prt" with pattern "^(?<job>\d+)\s"
                    // skips "G:" and "jobs", matches "1234 Acme", and gives JobNumber "1234" and
                    // JobFolder "G:\jobs\1234 Acme".
                    var regex = new Regex(regexValue, RegexOptions.IgnoreCase);
                    var groupNames = new HashSet<string>(regex.GetGroupNames());
                    if (!groupNames.Contains("job")) continue;
                    var match = regex.Match(leafName);
                    if (!match.Success) continue;
                    var jobNumber = match.Groups["job"].Value;
                    // The job folder is the path up to and including this segment; an equal segment
                    // earlier in the path would have matched first.
                    var jobPath = string.Join(@"\", leafNames, 0, Array.IndexOf(leafNames, leafName) + 1);

                    // Both groups need only exist in the pattern; a group that took no part in the
                    // match gives an empty value.
                    if (groupNames.Contains("welvanixJob") && groupNames.Contains("customer"))
                    {
                        var welvanixJobNumber = match.Groups["welvanixJob"].Value;
                        var customer = match.Groups["customer"].Value;

                        folder = new GFolderWithWelvanixNumber(jobPath, welvanixJobNumber, customer, jobNumber);
                        return true;
                    }

                    folder = new GFolder1(jobPath, jobNumber);
                    return true;
                }
            }

            folder = null;
            return false;
        }

        public static IGFolder1 CreateOrNull(string partPath) => TryCreate(partPath, out var folder) ? folder : null;

        /// <summary>
        /// Only a failed match becomes an ArgumentException; errors from reading the settings file
        /// pass through unchanged.
        /// </summary>
        public static IGFolder1 Create(string partPath) =>
            CreateOrNull(partPath) ??
            throw new ArgumentException("Part path was not in a GFolder.");

        public GFolder1(string jobPath, string jobNumber)
        {
            JobFolder = jobPath;
            JobNumber = jobNumber;
        }

        #region Folders

        public string DesignInformationFolder => GetPath("DesignInformation");

        public string LayoutFolder => JobFolder + @"\Layout";

        public string GrippersFolder => LayoutFolder + @"\Grippers";

        public string GripperPath => GrippersFolder + @"\" + JobNumber + "-grippers.prt";

        public string OutgoingFolder => GetPath("Outgoing");

        public string MathDataFolder => GetPath("MathData");

        public string StripControl => LayoutFolder + "\\" + JobNumber + "-strip-control.prt";

        #endregion

        public string JobNumber { get; }

        #region Files

        public string Simulation => SimulationFolder + @"\" + JobNumber + "-simulation.prt";
        public string SurfacesFolder => SimulationFolder + @"\" + "surfaces";

        public string Master => MathDataFolder + @"\" + JobNumber + "-Master.prt";

        public string StockListFolder => GetPath("Stocklist");

        #endregion

        public string SimulationFolder => JobFolder + @"\Simulation";

        public string JobFolder { get; }

        #region File Name Creation

        public string Strip(string operation) =>
            LayoutFolder + "\\" + JobNumber + "-" + operation + "-strip.prt";

        public string Blank(string operation) =>
            LayoutFolder + "\\" + JobNumber + "-" + operation + "-blank.prt";

        public string Press(string pressOperation) =>
            LayoutFolder + @"\" + JobNumber + "-Press-" + pressOperation + "-Assembly.prt";

        public string Layout(string operation) =>
            LayoutFolder + "\\" + JobNumber + "-" + operation + "-layout.prt";

        public string FolderOp(string operation) =>
            JobFolder + "\\" + JobNumber + "-" + operation;

        public string DiesetControl(string operation) => Detail(operation, "dieset-control");

        public string Detail(string detailOperation, string detail) =>
            Detail(detailOperation, detailOperation, detail);

        /// <summary>
        /// Example with JobNumber "1234": Detail("010", "020", "punch") gives
        /// JobFolder\1234-010\1234-020-punch.prt. The two-argument form uses one operation for both
        /// the folder and the file.
        /// </summary>
        public string Detail(string folderOperation, string detailOperation, string detail)
        {
            return FolderOp(folderOperation) + "\\" + JobNumber + "-" + detailOperation + "-" + detail + ".prt";
        }

        #endregion

        /// <summary>
        /// Each line is appended straight to JobFolder, so it must begin with a separator. The
        /// first line naming an existing directory wins; otherwise the first line is returned
        /// unchecked, and an empty file throws IndexOutOfRangeException.
        /// </summary>
        private string GetPath(string txtFileName)
        {
            var txtFilePath = @"G:\WELVANIX\junk\0Ufunc Testing\GFolderPaths\" + txtFileName + ".txt";
            var lines = File.ReadAllLines(txtFilePath);
            for (var i = 0; i < lines.Length; i++)
                if (Directory.Exists(JobFolder + lines[i]))
                    return JobFolder + lines[i];

            return JobFolder + lines[0];
        }
    }

    public class GFolderWithWelvanixNumber : GFolder1, IGFolderWithWelvanixNumber
    {
        public GFolderWithWelvanixNumber(string jobPath, string welvanixNumber, string customer, string jobNumber) :
            base(jobPath, jobNumber)
        {
            WelvanixNumber = welvanixNumber;
            Customer = customer;
        }

        public string WelvanixNumber { get; }

        public string Customer { get; }
    }

    #endregion
}
