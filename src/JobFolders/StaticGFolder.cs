/*
 * Holds a job directory and a customer number and derives standard folder and part paths from
 * them. The static CreateFolderOrNull overloads resolve a part path. GFolder.CreateOrNull is tried
 * first; failing that, the drive letter or UNC prefix is split off and a recursive helper walks
 * the path one segment at a time from the root outward. It stops at the first segment that matches
 * the "digits (name-digits)" form or simply starts with digits. The segments up to that point form
 * JobDirectory, and the captured digits become CustomerNumber. Every member is virtual, so
 * subclasses can redirect paths.
 */
using NXOpen;
using Snap;
using NXOpen.Features;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace TalvaZa.JobFolders
{
    
    public class StaticGFolder : IBasicGFolder
    {

        /// <summary>
        /// Example: "5678 (Acme-1234)" gives customer number "1234". Such a name also starts with
        /// digits, so this pattern must be tried before NewRegex, which would take "5678".
        /// </summary>
        private const string OldRegex = @"^\d+\s\(.+-(?<customerNumber>\d+)\)$";
        /// <summary>
        /// Any name starting with digits. "1234 Part" gives "1234", and "12345" gives "12345".
        /// </summary>
        private const string NewRegex = @"^(?<customerNumber>\d+).*$";



        /// <summary>
        /// The jobNumber argument is stored as CustomerNumber.
        /// </summary>
        public StaticGFolder(string jobDirectory, string jobNumber)
        {
            JobDirectory = jobDirectory;
            CustomerNumber = jobNumber;
        }

        #region Directories
        public virtual string LayoutDirectory => JobDirectory + @"\Layout";

        
        /// <summary>
        /// Builds the same path as StripPart.
        /// </summary>
        public virtual string Strip(string op) =>
            this.LayoutDirectory + @"\" + CustomerNumber + "-" + op + "-strip.prt";
        #endregion

        public virtual string CustomerNumber { get; }

        public virtual string JobDirectory { get; }

        public virtual string DesignInformationDirectory => GetFolder("Design Information", "designInformation");

        /// <summary>
        /// Names are tried in order and the first existing subdirectory wins; if none exists, the
        /// first name is returned without checking, so callers may get a path that is not there
        /// yet. Example: DesignInformationDirectory returns "\designInformation" only when "\Design
        /// Information" is missing and "\designInformation" exists.
        /// </summary>
        private string GetFolder(params string[] folderNames)
        {
            foreach (var folderName in folderNames)
                if (Directory.Exists(JobDirectory + @"\" + folderName))
                    return JobDirectory + @"\" + folderName;

            return JobDirectory + @"\" + folderNames[0];
        }

        public virtual string OutgoingDirectory => GetFolder("Outgoing", "outgoingData");

        public virtual string StocklistDirectory => GetFolder(@"Design Information\NX Stocklist", "stockCheckKickoffLists");

        #region Parts
        public virtual string SimulationPart => SimulationDirectory + @"\" + CustomerNumber + "-simulation.prt";

        public virtual string SimulationDataDirectory => JobDirectory + @"\Sim Data For Design";

        public virtual string MathDataDirectory => GetFolder("Math Data", "mathdata");
        public virtual string Strip010Part => Strip("010");
        public virtual string Strip900Part => Strip("900");

        public virtual string StripControlPart => this.LayoutDirectory + @"\" + CustomerNumber + "-strip-control.prt";

        public virtual string Layout010Part => this.LayoutPart("010");
        public virtual string GrippersDirectory => this.LayoutDirectory + @"\Grippers";

        public virtual string GrippersPart => this.GrippersDirectory + @"\" + CustomerNumber + "-grippers.prt";

        public virtual string MasterPart => MathDataDirectory + @"\Go\" + CustomerNumber + "-Master.prt";

        public virtual string HistoryPart => MathDataDirectory + @"\History\" + CustomerNumber + "-History.prt";

        public virtual string SimulationDirectory => JobDirectory + @"\Simulation";
        #endregion

        public override string ToString()
        {
            return JobDirectory;
        }

        public virtual string OperationDirectory(string operation) =>
            JobDirectory + @"\" + CustomerNumber + "-" + operation;


        public virtual string DetailPart(string operation, string number)
        {
            return this.DetailPart(operation, operation, number);
        }

        public virtual string DetailPart(string operationDirectory, string detailOperation, string number)
        {
            return this.OperationDirectory(operationDirectory) + @"\" + CustomerNumber + "-" + detailOperation + "-" + number +
                ".prt";
        }

        public virtual bool IsValidDetail(Part part)
        {
            return this.IsValidDetail(part.FullPath);
        }

        /// <summary>
        /// Case-insensitive test that the full path lies in JobDirectory, not in a sibling folder
        /// whose name begins with it.
        /// </summary>
        public virtual bool IsValidDetail(string partPath)
        {
            return partPath.StartsWith(JobDirectory + @"\", System.StringComparison.OrdinalIgnoreCase);
        }

        public virtual string StripPart(string operation) =>
            this.LayoutDirectory + @"\" + CustomerNumber + "-" + operation + "-strip.prt";

        public virtual string BlankPart(string operation) =>
            this.LayoutDirectory + @"\" + CustomerNumber + "-" + operation + "-blank.prt";

        public virtual string LayoutPart(string operation) =>
            this.LayoutDirectory + @"\" + CustomerNumber + "-" + operation + "-layout.prt";

        public virtual string PressAssemblyPart(string operation) =>
            this.LayoutDirectory + @"\" + CustomerNumber + "-Press-" + operation + "-Assembly.prt";

        public override int GetHashCode() => JobDirectory.GetHashCode();

        /// <summary>
        /// A null part becomes a null BasePart, and reading its FullPath then throws
        /// NullReferenceException.
        /// </summary>
        public static IBasicGFolder CreateFolderOrNull(Part part) => StaticGFolder.CreateFolderOrNull(part as BasePart);

        public static IBasicGFolder CreateFolderOrNull(BasePart basePart) => StaticGFolder.CreateFolderOrNull(basePart.FullPath);

        public static IBasicGFolder CreateFolderOrNull(string path)
        {
            // Null, empty and whitespace paths are rejected with exceptions before any lookup, so
            // null is returned only for well-formed paths that resolve to no folder.
            switch (path)
            {
                case null:
                    throw new System.ArgumentNullException(nameof(path));
                case "":
                    throw new System.ArgumentException($"{nameof(System.String)} containing path was empty.", nameof(path));
            }

            if (string.IsNullOrWhiteSpace(path))
                throw new System.ArgumentException($"{nameof(System.String)} containing path was whitespace.", nameof(path));

            // A GFolder hit is copied into a new StaticGFolder, so the segment walk below runs
            // only when GFolder finds nothing.
            if (GFolder.CreateOrNull(path) is IGFolder gFolder)
                return new StaticGFolder(gFolder.JobFolder, gFolder.CustomerNumber);

            // This check runs only after the GFolder attempt and protects the index reads of
            // path[0] and path[1] below.
            if (path.Length < 3)
                throw new System.ArgumentOutOfRangeException(nameof(path), "Path is not long enoug.");

            // "G:\jobs\1234 Acme\x.prt" starts the leaves with "G:" and hands "\jobs\1234
            // Acme\x.prt" to the helper.
            if (System.Char.IsLetter(path[0]) && path[1] == ':')
            {
                var pathWithoutDrive = path.Substring(2);
                return CreateFolderOrNull(pathWithoutDrive, new List<string> { path[0].ToString() + path[1] });
            }
            
                
            // "\\server\share" keeps one separator before the server, and the first leaf "\" is
            // joined to it with another, so a found directory is rebuilt as "\\server\...".
            if (path[0] == '\\' && path[1] == '\\')
            {
                var pathWithoutServer = path.Substring(1);
                return CreateFolderOrNull(pathWithoutServer, new List<string> { path[0].ToString() });
            }
                

            // Relative paths, and any other form without a drive letter or a leading double
            // backslash, yield null.
            return default;
        }

        /// <summary>
        /// Each call expects a path starting with a separator. It appends exactly one segment to
        /// directoryLeaves, mutating the caller's list, and recurses on the rest, which keeps its
        /// leading separator; an empty rest ends the walk with null.
        /// </summary>
        private static IBasicGFolder CreateFolderOrNull(string path, IList<string> directoryLeaves)
        {
            if (path.Length == 0)
                return default;

            if (path[0] != '\\')
                return default;

            // Every leading separator is removed, so doubled separators do not produce empty
            // segments.
            path = path.TrimStart('\\');
            int separatorIndex = path.IndexOf('\\');
            string pathLeaf;
            if (separatorIndex == -1)
                pathLeaf = path;
            else
                pathLeaf = path.Substring(0, separatorIndex);

            // Trace of "\jobs\1234 Acme\x.prt": leaf "jobs" matches neither pattern, so the rest
            // "\1234 Acme\x.prt" recurses. Leaf "1234 Acme" then matches NewRegex, giving
            // JobDirectory "G:\jobs\1234 Acme" and CustomerNumber "1234".
            string restOfPath = separatorIndex == -1 ? string.Empty : path.Substring(separatorIndex);
            directoryLeaves.Add(pathLeaf);
            var match = Regex.Match(pathLeaf, OldRegex);
            if (match.Success)
            {
                string directory = directoryLeaves[0];
                for (int i = 1; i < directoryLeaves.Count; i++)
                    directory += (@"\" + directoryLeaves[i]);

                string customerNumber = match.Groups["customerNumber"].Value;
                return new StaticGFolder(directory, customerNumber);
            }

            // If no directory segment starts with digits, a file name such as "1234-010-punch.prt"
            // can match here, which makes JobDirectory the file path itself.
            match = Regex.Match(pathLeaf, NewRegex);

            if (match.Success)
            {
                string directory = directoryLeaves[0];
                for (int i = 1; i < directoryLeaves.Count; i++)
                    directory += (@"\" + directoryLeaves[i]);

                string customerNumber = match.Groups["customerNumber"].Value;
                return new StaticGFolder(directory, customerNumber);
            }

            return CreateFolderOrNull(restOfPath, directoryLeaves);
        }

        /// <summary>
        /// Copies JobFolder and CustomerNumber from an existing IGFolder; unlike the path
        /// overloads, this always builds a folder rather than returning null.
        /// </summary>
        public static IBasicGFolder CreateFolderOrNull(IGFolder folder)
        {
            return new StaticGFolder(folder.JobFolder, folder.CustomerNumber);
        }
    }
}
