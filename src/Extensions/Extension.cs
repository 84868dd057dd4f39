using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen;
using TalvaZa.JobFolders;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

namespace TalvaZa.Extensions
{
    public static class Extension
    {
        private const string ParentDirectory = @"G:\WELVANIX\junk\0Ufunc Testing";

        #region Folders on disk

        /// <summary>Returns all assembly "-000" part files in the current job folder.</summary>
        public static IEnumerable<string> _Assembly000S(this IGFolder folder)
            => from c in
                   from directory in _AssemblyFolders(folder)
                   from partFile in Directory.GetFiles(directory, "*.prt", SearchOption.TopDirectoryOnly)
                   select new { directory, partFile }
               where c.partFile.EndsWith("-000.prt")
               select c.partFile;

        /// <summary>Returns all part files from layout folders in the current job folder.</summary>
        public static IEnumerable<string> _LayoutFiles(this IGFolder folder)
        {
            // Only direct subfolders of the job folder are examined; a layout folder nested deeper
            // is not found.
            string[] directories = Directory.GetDirectories(folder.JobFolder);
            foreach (string directory in directories)
            {
                // The whole path is tested, so any folder whose name ends in "layout" in any case
                // qualifies, e.g. "Layout" or "010-LAYOUT".
                if (!directory.EndsWith("layout", StringComparison.OrdinalIgnoreCase))
                    continue;
                foreach (string partFile in Directory.GetFiles(directory, "*.prt", SearchOption.TopDirectoryOnly))
                    yield return partFile;
            }
        }

        /// <summary>Returns all assembly folders in the current job folder.</summary>
        public static IEnumerable<string> _AssemblyFolders(this IGFolder folder)
            => from c in from directory in Directory.GetDirectories(folder.JobFolder)
                         select new
                         {
                             // The leaf must be exactly the customer number, a hyphen and digits.
                             // For customer "1234", "1234-010" matches but "1234-010a" does not.
                             // GetFileNameWithoutExtension drops anything after a final dot in the
                             // folder name before the test.
                             directory,
                             leaf = Path.GetFileNameWithoutExtension(directory)
                         }
               where Regex.IsMatch(c.leaf, "^" + folder.CustomerNumber + @"-\d+$")
               select c.directory;

        #region JobFolderPaths

        /// <summary>Returns a path to the given detail number, op number, and file type in the specified job folder.</summary>
        public static string _LowerPlatePath(this IGFolder folder, string op)
        {
            return folder.Detail(op, "lwrplate");
        }

        /// <summary>Returns all cad files in the specified layout folder.</summary>
        public static IEnumerable<string> _LayoutFolderPartFiles(this IGFolder folder)
        {
            // Top level only; _SimulationFolderPartFiles also searches the subfolders.
            foreach (string file in Directory.GetFiles(folder.LayoutFolder, "*.prt", SearchOption.TopDirectoryOnly))
                yield return file;
        }

        /// <summary>Returns all cad file names in the specified layout folder.</summary>
        public static IEnumerable<string> _LayoutFolderPartLeaves(this IGFolder folder)
        {
            foreach (string file in _LayoutFolderPartFiles(folder))
                yield return Path.GetFileNameWithoutExtension(file);
        }

        /// <summary>Returns all cad files in the layout folder and its subfolders.</summary>
        public static IEnumerable<string> _SimulationFolderPartFiles(this IGFolder folder)
        {
            // Searches all subfolders, unlike _LayoutFolderPartFiles, which stops at the top
            // level.
            foreach (string file in Directory.GetFiles(folder.LayoutFolder, "*.prt", SearchOption.AllDirectories))
                yield return file;
        }

        /// <summary>Returns all cad file names in the layout folder and its subfolders.</summary>
        public static IEnumerable<string> _SimulationFolderPartLeaves(this IGFolder folder)
        {
            foreach (string file in _SimulationFolderPartFiles(folder))
                yield return Path.GetFileNameWithoutExtension(file);
        }

        /// <summary>Returns all cad files in the math data folder and its subfolders.</summary>
        public static IEnumerable<string> _MathdataFolderPartFiles(this IGFolder folder)
        {
            foreach (string file in Directory.GetFiles(folder.MathDataFolder, "*.prt", SearchOption.AllDirectories))
                yield return file;
        }

        /// <summary>Returns all cad file names in the math data folder and its subfolders.</summary>
        public static IEnumerable<string> _MathdataFolderPartLeaves(this IGFolder folder)
        {
            foreach (string file in _MathdataFolderPartFiles(folder))
                yield return Path.GetFileNameWithoutExtension(file);
        }

        /// <summary>Returns all cad files in the given op folder.</summary>
        public static IEnumerable<string> _FolderOpPartFiles(this IGFolder folder, string op)
        {
            // Top level of the op folder only.
            foreach (string file in Directory.GetFiles(folder.FolderOp(op), "*.prt", SearchOption.TopDirectoryOnly))
                yield return file;
        }

        /// <summary>Returns all cad file names in the given op folder.</summary>
        public static IEnumerable<string> _FolderOpPartLeaves(this IGFolder folder, string op)
        {
            foreach (string file in _FolderOpPartFiles(folder, op))
                yield return Path.GetFileNameWithoutExtension(file);
        }

        /// <summary>Returns the path to the specified upper plate in the specified op folder.</summary>
        public static string _UpperPlatePath(this IGFolder folder, string op)
        {
            return folder.Detail(op, "uprplate");
        }

        /// <summary>Returns a path to the given detail number, op number, and file type in the specified job folder.</summary>
        public static string _LowerPath(this IGFolder folder, string op)
        {
            return folder.Detail(op, "lwr");
        }

        /// <summary>Returns a path to the 900 folder in the specified job folder.</summary>
        public static string _Op900Folder(this IGFolder folder)
        {
            return folder.FolderOp("900");
        }

        /// <summary>Returns a path to the given detail number, op number, and file type in the specified job folder.</summary>
        public static string _UpperPath(this IGFolder folder, string op)
        {
            return folder.Detail(op, "upr");
        }

        /// <summary>Returns a path to the given detail number, op number, and file type in the specified job folder.</summary>
        public static string _LshPath(this IGFolder folder, string op)
        {
            return folder.Detail(op, "lsh");
        }

        /// <summary>Returns a path to the given detail number, op number, and file type in the specified job folder.</summary>
        public static string _UshPath(this IGFolder folder, string op)
        {
            return folder.Detail(op, "ush");
        }

        /// <summary>Returns a path to the given detail number, op number, and file type in the specified job folder.</summary>
        public static string _Op000(this IGFolder folder, string op)
        {
            // Detail "000" names the same "-000.prt" files that _Assembly000S treats as
            // assemblies.
            return folder.Detail(op, "000");
        }

        /// <summary>Returns a path to the given detail number and op number in the specified job folder.</summary>
        public static string _Op000(this IGFolder folder)
            => _Op000(folder, "010");

        /// <summary>Returns a path to the given detail number and op number in the specified job folder.</summary>
        public static string _Op900(this IGFolder folder)
        {
            return folder.Detail("900", "000");
        }

        /// <summary>Returns a path to the strip produced from op 010 in the specified job folder.</summary>
        public static string _Strip010(this IGFolder folder)
        {
            return folder.Strip("010");
        }

        /// <summary>Returns a path to the strip produced from op 900 in the specified job folder.</summary>
        public static string _Strip900(this IGFolder folder)
        {
            return folder.Strip("900");
        }

        /// <summary>Returns a path to op 10's layout curves in the specified job folder.</summary>
        public static string _Op10Layout(this IGFolder folder)
        {
            return folder.Layout("010");
        }

        /// <summary>Returns a path to the op 10 blank in the specified job folder.</summary>
        public static string _Op10Blank(this IGFolder folder)
        {
            return folder.Blank("010");
        }

        /// <summary>Returns whether the strip produced from op 010 exists in the specified job folder.</summary>
        public static bool _ExistsStrip010(this IGFolder folder)
        {
            return File.Exists(_Strip010(folder));
        }

        /// <summary>Returns whether the strip produced from op 900 exists in the specified job folder.</summary>
        public static bool _ExistsStrip900(this IGFolder folder)
        {
            return File.Exists(_Strip900(folder));
        }

        #endregion
        #endregion

        #region Detail number

        /// <summary>Returns the next detail leaf for the specified op using the same assembly.</summary>
        public static string _GetNextDetailLeaf(this IGFolder folder, string op, Constants.AssemblyUprLwr uprLwr)
            => folder._GetNextDetailLeaves(op, _GetDetailNumberIndex(folder.IsProgDie, op, uprLwr), 1, uprLwr)[0];

        /// <summary>Returns the next detail number for the specified op using the same assembly and the results as a string.</summary>
        public static string _GetNextDetailNumberAsString(this IGFolder folder, string op, Constants.AssemblyUprLwr uprLwr)
            => folder._GetNextDetailNumbersAsStrings(op, _GetDetailNumberIndex(folder.IsProgDie, op, uprLwr), 1, uprLwr)[0];

        /// <summary>Returns the next detail number for the specified op using the same assembly and the results.</summary>
        public static int _GetNextDetailNumber(this IGFolder folder, string op, Constants.AssemblyUprLwr uprLwr)
            => folder._GetNextDetailNumbers(op, _GetDetailNumberIndex(folder.IsProgDie, op, uprLwr), 1, uprLwr)[0];

        /// <summary>Returns the next detail leaves for the specified op, starting at the given number.</summary>
        public static string[] _GetNextDetailLeaves(this IGFolder folder, string op, int startingDetail, int numberOfDetails, Constants.AssemblyUprLwr uprLwr)
        {
            // Leaves come from the same search as the paths, so they are the free detail names
            // without folder or extension.
            var paths = _GetNextDetailPaths(folder, op, startingDetail, numberOfDetails, uprLwr);
            int count = paths.Length;
            var leaves = new string[count];
            for (int i = 0; i < count; ++i)
                leaves[i] = Path.GetFileNameWithoutExtension(paths[i]);
            return leaves;
        }

        /// <summary>Returns the next detail leaves for the specified op using the same assembly.</summary>
        public static string[] _GetNextDetailLeaves(this IGFolder folder, string op, int numberOfDetails, Constants.AssemblyUprLwr uprLwr)
            => folder._GetNextDetailLeaves(op, _GetDetailNumberIndex(folder.IsProgDie, op, uprLwr), numberOfDetails, uprLwr);

        /// <summary>Returns the available detail numbers of the specified op, staring at the given number, such that the number of files in a row is less than or equal to the specified number, and the results are strings.</summary>
        public static string[] _GetNextDetailNumbersAsStrings(this IGFolder folder, string op, int startingDetail, int numberOfDetails, Constants.AssemblyUprLwr uprLwr)
        {
            // The path search picks the numbers; this only reads them back out of the paths.
            var paths = _GetNextDetailPaths(folder, op, startingDetail, numberOfDetails, uprLwr);
            int count = paths.Length;
            var numbers = new string[count];
            for (int i = 0; i < count; ++i)
                numbers[i] = String.Format("{0}{1}{2}", paths[i][paths[i].Length - 7], paths[i][paths[i].Length - 6], paths[i][paths[i].Length - 5]);
            return numbers;
        }

        /// <summary>Returns the available detail numbers of the specified op, staring at the given number, such that the number of files in a row is less than or equal to the specified number, and the results are strings.</summary>
        /// <exception cref="TimeoutException">end of detail numbers were reached</exception>
        public static string[] _GetNextDetailNumbersAsStrings(this IGFolder folder, string op, int numberOfDetails, Constants.AssemblyUprLwr uprLwr)
            => folder._GetNextDetailNumbersAsStrings(op, _GetDetailNumberIndex(folder.IsProgDie, op, uprLwr), numberOfDetails, uprLwr);

        /// <summary>Returns the available detail numbers of the specified op, staring at the given number, such that the number of files in a row is less than or equal to the specified number.</summary>
        public static int[] _GetNextDetailNumbers(this IGFolder folder, string op, int startingDetail, int numberOfDetails, Constants.AssemblyUprLwr uprLwr)
        {
            var asStrings = folder._GetNextDetailNumbersAsStrings(op, startingDetail, numberOfDetails, uprLwr);
            int count = asStrings.Length;
            var asInt32 = new int[count];
            for (int i = 0; i < count; ++i)
                asInt32[i] = Int32.Parse(asStrings[i]);
            return asInt32;
        }

        /// <summary>
        /// Returns the upper footed trailers.
        /// </summary>
        public static IEnumerable<string> _UpperFootedParallelFilePaths(this IGFolder folder, string op)
        {
            // Trailer numbers are fixed, not searched. Upper footed 502-505 and non-footed 512-516
            // are lower footed 002-005 and non-footed 012-016 plus 500. Paths are returned whether
            // or not the files exist.
            yield return folder.Detail(op, "502");
            yield return folder.Detail(op, "503");
            yield return folder.Detail(op, "504");
            yield return folder.Detail(op, "505");
        }

        /// <summary>
        /// Returns the upper non-footed trailers.
        /// </summary>
        public static IEnumerable<string> _UpperNonFootedParallelFilePaths(this IGFolder folder, string op)
        {
            yield return folder.Detail(op, "512");
            yield return folder.Detail(op, "513");
            yield return folder.Detail(op, "514");
            yield return folder.Detail(op, "515");
            yield return folder.Detail(op, "516");
        }

        /// <summary>
        /// Returns the lower footed trailers.
        /// </summary>
        public static IEnumerable<string> _LowerFootedParallelFilePaths(this IGFolder folder, string op)
        {
            yield return folder.Detail(op, "002");
            yield return folder.Detail(op, "003");
            yield return folder.Detail(op, "004");
            yield return folder.Detail(op, "005");
        }

        /// <summary>
        /// Returns the lower non-footed trailers.
        /// </summary>
        public static IEnumerable<string> _LowerNonFootedParallelFilePaths(this IGFolder folder, string op)
        {
            yield return folder.Detail(op, "012");
            yield return folder.Detail(op, "013");
            yield return folder.Detail(op, "014");
            yield return folder.Detail(op, "015");
            yield return folder.Detail(op, "016");
        }

        /// <summary>
        /// Returns the footed trailers.
        /// </summary>
        public static IEnumerable<string> _FootedParallelFilePaths(this IGFolder folder, string op)
        {
            // Upper paths come before lower ones.
            foreach (string filePath in folder._UpperFootedParallelFilePaths(op))
                yield return filePath;
            foreach (string filePath in folder._LowerFootedParallelFilePaths(op))
                yield return filePath;
        }

        /// <summary>
        /// Returns the non-footed trailers.
        /// </summary>
        public static IEnumerable<string> _NonFootedParallelFilePaths(this IGFolder folder, string op)
        {
            foreach (string filePath in folder._UpperNonFootedParallelFilePaths(op))
                yield return filePath;
            foreach (string filePath in folder._LowerNonFootedParallelFilePaths(op))
                yield return filePath;
        }

        /// <summary>
        /// Returns all trailers.
        /// </summary>
        public static IEnumerable<string> _ParallelFilePaths(this IGFolder folder, string op)
        {
            // The full order is upper footed, lower footed, upper non-footed, lower non-footed, 18
            // paths in all.
            foreach (string filePath in folder._FootedParallelFilePaths(op))
                yield return filePath;
            foreach (string filePath in folder._NonFootedParallelFilePaths(op))
                yield return filePath;
        }

        /// <summary>
        /// Returns the available detail numbers of the specified op, starting at the op's default detail number, such that the number of files in a row is less than or equal to the specified number.
        /// </summary>
        public static int[] _GetNextDetailNumbers(this IGFolder folder, string op, int numberOfDetails, Constants.AssemblyUprLwr uprLwr)
            => folder._GetNextDetailNumbers(op, _GetDetailNumberIndex(folder.IsProgDie, op, uprLwr), numberOfDetails, uprLwr);

        /// <summary>
        /// Returns the next detail path for the specified op using the same assembly.
        /// </summary>
        public static string _GetNextDetailPath(this IGFolder folder, string op, Constants.AssemblyUprLwr uprLwr)
            => folder._GetNextDetailPaths(op, _GetDetailNumberIndex(folder.IsProgDie, op, uprLwr), 1, uprLwr)[0];

        /// <summary>
        /// Returns the next detail paths for the specified op using the same assembly.
        /// </summary>
        public static string[] _GetNextDetailPaths(this IGFolder folder, string op, int numberOfDetails, Constants.AssemblyUprLwr uprLwr)
            => folder._GetNextDetailPaths(op, _GetDetailNumberIndex(folder.IsProgDie, op, uprLwr), numberOfDetails, uprLwr);

        /// <summary>
        /// Returns the next available detail paths, starting at the given number.
        /// </summary>
        /// <exception cref="TimeoutException">end of detail numbers were reached</exception>
        public static string[] _GetNextDetailPaths(this IGFolder folder, string op, int startingDetail, int numberOfDetails, Constants.AssemblyUprLwr uprLwr)
        {
            // Detail numbers are three digits, so the search is bounded to 0-999.
            if (startingDetail < 0 || startingDetail > 999)
                throw new ArgumentOutOfRangeException("startingDetail", String.Format("The given starting detail \"{0}\" must be greater than -1 and less than 1000.", startingDetail));
            if (numberOfDetails <= 0)
                throw new ArgumentOutOfRangeException("numberOfDetails", string.Format("The number of details \"{0}\" must be at least 1.", numberOfDetails));
            // Slots start null; a slot still null after the search means no free number was found.
            var detailPaths = new string[numberOfDetails];
            // nextDetail is shared across all slots, so the returned numbers are distinct and
            // ascending.
            int nextDetail = startingDetail;
            for (int i = 0; i < numberOfDetails; ++i)
            {
                while (nextDetail <= 999)
                {
                    // Progressive dies always put details under op "010" in the path, while op
                    // still chooses the starting number. The post-increment runs before the
                    // existence test, so an occupied number is never tried twice.
                    string detailPath = folder.IsProgDie ? folder.Detail("010", nextDetail++) : folder.Detail(op, nextDetail++);
                    // A number is free only when its file does not exist, and gaps are reused.
                    // With 150 and 152 taken, asking for two details from 150 gives 151 and 153.
                    if (File.Exists(detailPath))
                        continue;
                    detailPaths[i] = detailPath;
                    break;
                }
                // Once the search passes 999, every later slot fails at once. One missing number
                // fails the whole request, and nothing partial is returned.
                if (detailPaths[i] == null)
                    throw new TimeoutException(string.Format("Ran out of detail numbers for op \"{0}\" {1}.", op, uprLwr));
            }
            return detailPaths;
        }

        /// <summary>
        /// Returns the number at which we should start looking for detail numbers.
        /// </summary>
        private static int _GetDetailNumberIndex(bool isProgDie, string op, Constants.AssemblyUprLwr uprLwr)
        {
            // op must be all digits; "010" parses to 10 and "abc" throws FormatException.
            int opNumber = Int32.Parse(op);
            bool isLower = uprLwr == Constants.AssemblyUprLwr.Lower;
            // Lower starts fall in the 100-475 band and upper starts in 600-975. Progressive dies
            // number ops 1-15 where other dies use 10-150, and both map to the same starts.
            // Example: lower op 50 of a normal die, or op 5 of a progressive die, starts at 150.
            if (isLower && isProgDie)
                switch (opNumber)
                {
                    case 1:
                        return 100;
                    case 2:
                        return 200;
                    case 3:
                        return 300;
                    case 4:
                        return 400;
                    case 5:
                        return 150;
                    case 6:
                        return 250;
                    case 7:
                        return 350;
                    case 8:
                        return 450;
                    case 9:
                        return 175;
                    case 10:
                        return 275;
                    case 11:
                        return 375;
                    case 12:
                        return 475;
                    case 13:
                        return 180;
                    case 14:
                        return 280;
                    case 15:
                        return 380;
                    // Any op outside the table starts at 381 on the lower side and 881 on the
                    // upper.
                    default:
                        return 381;
                }
            if (isLower)
                switch (opNumber)
                {
                    case 10:
                        return 100;
                    case 20:
                        return 200;
                    case 30:
                        return 300;
                    case 40:
                        return 400;
                    case 50:
                        return 150;
                    case 60:
                        return 250;
                    case 70:
                        return 350;
                    case 80:
                        return 450;
                    case 90:
                        return 175;
                    case 100:
                        return 275;
                    case 110:
                        return 375;
                    case 120:
                        return 475;
                    case 130:
                        return 180;
                    case 140:
                        return 280;
                    case 150:
                        return 380;
                    default:
                        return 381;
                }
            if (isProgDie)
                switch (opNumber)
                {
                    case 1:
                        return 600;
                    case 2:
                        return 700;
                    case 3:
                        return 800;
                    case 4:
                        return 900;
                    case 5:
                        return 650;
                    case 6:
                        return 750;
                    case 7:
                        return 850;
                    case 8:
                        return 950;
                    case 9:
                        return 675;
                    case 10:
                        return 775;
                    case 11:
                        return 875;
                    case 12:
                        return 975;
                    case 13:
                        return 680;
                    case 14:
                        return 780;
                    case 15:
                        return 880;
                    default:
                        return 881;
                }
            // Every value other than Lower, including Upper, falls through to the upper table.
            switch (opNumber)
            {
                case 10:
                    return 600;
                case 20:
                    return 700;
                case 30:
                    return 800;
                case 40:
                    return 900;
                case 50:
                    return 650;
                case 60:
                    return 750;
                case 70:
                    return 850;
                case 80:
                    return 950;
                case 90:
                    return 675;
                case 100:
                    return 775;
                case 110:
                    return 875;
                case 120:
                    return 975;
                case 130:
                    return 680;
                case 140:
                    return 780;
                case 150:
                    return 880;
            }
            return 881;
        }
        #endregion

        #region Assembly\Part leaf extraction methods

        /// <summary>Reads the given file path and returns its lines as an enumerable.</summary>
        private static IEnumerable<string> Read(string path)
        {
            // Lines are read lazily. The file stays open until enumeration ends or the enumerator
            // is disposed, which an early return out of a foreach does.
            using (var reader = new StreamReader(path))
            {
                while (!reader.EndOfStream)
                    yield return reader.ReadLine();
            }
        }

        /// <summary>Reads the given file path and returns the first folder that exists off of the current job' folder.</summary>
        private static string Read(IGFolder folder, string path)
        {
            foreach (string line in Read(path))
            {
                // The line is appended with no separator added, so it must begin with one unless
                // JobFolder already ends in one.
                string potential = folder.JobFolder + line;
                // The first line naming an existing folder wins, so line order sets priority.
                if (Directory.Exists(potential))
                    return potential;
            }
            // Also thrown when the list file is empty.
            throw new DirectoryNotFoundException();
        }

        /// <summary>Returns a string that is the general NX stocklist folder.</summary>
        public static string _NXStocklistFolder(this IGFolder folder)
            => _NXStocklistFolder(folder, ParentDirectory + @"\GFolder_Stocklist.txt");

        /// <summary>Returns a string that is the general NX stocklist folder.</summary>
        public static string _NXStocklistFolder(this IGFolder folder, string file)
            => Read(folder, file);

        /// <summary>Returns a string that is the general design information folder.</summary>
        public static string _DesignInformationFolder(this IGFolder folder)
            => _DesignInformationFolder(folder, ParentDirectory + @"\GFolder_DesignInformation.txt");

        /// <summary>Returns a string that is the general design information folder.</summary>
        public static string _DesignInformationFolder(this IGFolder folder, string file)
            => Read(folder, file);

        /// <summary>Returns a string that is the general outgoing folder.</summary>
        public static string _OutgoingFolder(this IGFolder folder)
            => _OutgoingFolder(folder, ParentDirectory + @"\GFolder_Outgoing.txt");

        /// <summary>Returns a string that is the general outgoing folder.</summary>
        public static string _OutgoingFolder(this IGFolder folder, string file)
            => Read(folder, file);

        /// <summary>Returns a string that is the general excel mathdata folder.</summary>
        public static string _MathdataFolder(this IGFolder folder)
            => _MathdataFolder(folder, ParentDirectory + @"\GFolder_Mathdata.txt");

        /// <summary>Returns a string that is the general excel mathdata folder.</summary>
        public static string _MathdataFolder(this IGFolder folder, string file)
            => Read(folder, file);

        /// <summary>Returns a string that is the general grippers folder.</summary>
        public static string _GrippersFolder(this IGFolder folder)
            => _GrippersFolder(folder, ParentDirectory + @"\GFolder_Grippers.txt");

        /// <summary>Returns a string that is the general grippers folder.</summary>
        public static string _GrippersFolder(this IGFolder folder, string file)
            => Read(folder, file);

        #endregion

        #region get data off an NXOpen.Part/Component's leaf

        /// <summary>Returns detail structued match results for the given string.</summary>
        [DebuggerStepThrough]
        public static Match _MatchDetail(this string str, RegexOptions options = RegexOptions.IgnoreCase)
            => Regex.Match(str, @"^(?<customerNum>\d+)-(?<opNum>\d+)-(?<detailNum>\d+)$", options);

        /// <summary>Returns detail structued match results for the given string.</summary>
        [DebuggerStepThrough]
        public static Match _MatchDetail(this Component component, RegexOptions options = RegexOptions.IgnoreCase)
            => component.DisplayName._MatchDetail(options);

        /// <summary>Returns detail structued match results for the given string.</summary>
        [DebuggerStepThrough]
        public static Match _MatchDetail(this Part part, RegexOptions options = RegexOptions.IgnoreCase)
            => part.Leaf._MatchDetail(options);

        /// <summary>Returns a detail's op or null if the leaf is not structured correctly.</summary>
        [DebuggerStepThrough]
        public static string _AskDetailOp(this string str)
        {
            // Groups stay strings to keep leading zeros, e.g. "1234-010-007" gives op "010". A
            // null string throws ArgumentNullException from Regex.Match.
            Match match = str._MatchDetail();
            return match.Success ? match.Groups["opNum"].Value : null;
        }

        /// <summary>Returns a detail's op or null if the leaf is not structured correctly.</summary>
        [DebuggerStepThrough]
        public static string _AskDetailOp(this Component component) => component.DisplayName._AskDetailOp();

        /// <summary>Returns a detail's op or null if the leaf is not structured correctly.</summary>
        [DebuggerStepThrough]
        public static string _AskDetailOp(this Part part) => part.Leaf._AskDetailOp();

        /// <summary>Returns a detail's detail number or null if the leaf is not structured correctly.</summary>
        [DebuggerStepThrough]
        public static string _AskDetailNumber(this string str)
        {
            // The whole string must be digits, hyphen, digits, hyphen, digits. A name with a
            // suffix or extension, such as "1234-010-007.prt", yields null.
            Match match = str._MatchDetail();
            return match.Success ? match.Groups["detailNum"].Value : null;
        }

        /// <summary>Returns a detail's detail number or null if the leaf is not structured correctly.</summary>
        [DebuggerStepThrough]
        public static string _AskDetailNumber(this Component component) => component.DisplayName._AskDetailNumber();

        /// <summary>Returns a detail's detail number or null if the leaf is not structured correctly.</summary>
        [DebuggerStepThrough]
        public static string _AskDetailNumber(this Part part) => part.Leaf._AskDetailNumber();
        #endregion

        #region Op folder

        /// <summary>
        /// Returns an IEnumerable<string> of all op folders in the job folder.
        /// </summary>
        [DebuggerStepThrough]
        public static IEnumerable<string> _OpFolders(this IGFolder folder)
            => from c in from directory in Directory.GetDirectories(folder.JobFolder, "*", SearchOption.TopDirectoryOnly)
                         select new { directory, directoryName = Path.GetFileNameWithoutExtension(directory) }
               where Regex.IsMatch(c.directoryName, "^[0-9]+-[0-9]+$")
               select c.directory;
        #endregion

        #region get strip op from NXOpen strip part/component

        public static string _AskStripOpOrNull(this String leaf)
        {
            // Matches leaves like "1234-010-strip", with "strip" in any case, and returns "010";
            // anything else yields null.
            Match match = Regex.Match(leaf, @"^(?<customerNum>\d+)-(?<opNum>\d+)-strip$", RegexOptions.IgnoreCase);
            if (match.Success)
                return match.Groups["opNum"].Value;
            else
                return null;
        }

        /// <summary>
        /// Same match, but a leaf without a strip op throws ArgumentException instead of returning
        /// null.
        /// </summary>
        public static string _AskStripOp(this String leaf) => _AskStripOpOrNull(leaf) ?? throw new ArgumentException("Leaf \"" + leaf + "\" did not have an op.", nameof(leaf));

        /// <summary>
        /// Components are read by DisplayName, parts by Leaf.
        /// </summary>
        public static string _AskStripOpOrNull(this Component component) => _AskStripOpOrNull(component.DisplayName);

        public static string _AskStripOp(this Component component) => _AskStripOp(component.DisplayName);

        public static string _AskStripOpOrNull(this Part part) => _AskStripOpOrNull(part.Leaf);

        public static string _AskStripOp(this Part part) => _AskStripOp(part.Leaf);
        #endregion
    }
}
