/*
 * Handles detail part names shaped as job-op-name and loads parts from a path. Paired regex
 * methods return a captured group, either as null on a failed match or by throwing
 * ArgumentException. _TryParseDetail splits on dashes instead and checks no digits. The load
 * helpers ask the UF session whether a path is loaded, then either look the part up by name or
 * open it from disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using TalvaZa.Utilities;
using NXOpen;

namespace TalvaZa.Extensions
{
    public static class Extensions_String
    {
        /// <summary>
        /// For "1234-010-Base-Plate" this gives jobNum "1234", opNum "010" and detailName
        /// "Base-Plate", since the name part allows dashes.
        /// </summary>
        public const string DetailNameRegex = @"^(?<jobNum>\d+)-(?<opNum>\d+)-(?<detailName>[0-9-A-Za-z]+)$";
        /// <summary>
        /// Only digits may follow the second dash, so "1234-010-101" matches with detailNum "101".
        /// That name also matches DetailNameRegex.
        /// </summary>
        public const string DetailNumberRegex = @"^(?<jobNum>\d+)-(?<opNum>\d+)-(?<detailNum>\d+)$";

        public static bool _IsStringLoaded(this string partPath)
        {
            // The UF call takes the full path string. Its result code decides the return value
            // below.
            int result = NXOpen.UF.UFSession.GetUFSession().Part.IsLoaded(partPath);
            switch (result)
            {
                // A result of 0 means false, and 1 or 2 mean true. Any other code is raised as an
                // NXException without an undo mark.
                case 0:
                    return false;
                case 1:
                case 2:
                    return true;
                default:
                    throw NXException.CreateWithoutUndoMark(result);
            }
        }
        public static Part _FindOrLoadPart(this string partPath)
        {
            // A loaded part is found by name through Snap. Otherwise it is opened, which throws
            // FileNotFoundException when the file is missing.
            return partPath._IsStringLoaded() ? (Part)Snap.NX.Part.FindByName(partPath) : partPath._LoadPart();
        }
        public static Part _LoadPart(this string partPath)
        {
            try
            {
                // The file check runs before Open, so a missing file gives FileNotFoundException
                // rather than an NX error.
                if (!File.Exists(partPath)) throw new FileNotFoundException("Could not find file to load.", partPath);
                var part = Globals.TheSession.Parts.Open(partPath, out PartLoadStatus loadStatus);
                // The load status returned by Open is disposed right away and never inspected.
                loadStatus.Dispose();
                return part;
            }
            catch (NXException ee) when (ee.ErrorCode == -4)
            {
                // NX error code -4 is rethrown as InvalidOperationException with an "already
                // loaded" message. Other NX errors pass through unchanged.
                throw new InvalidOperationException($"Part \"{partPath}\" is already loaded in the current session.");
            }
        }

        private static string DetailMatchOrNullImpl(string partLeaf, string regex, string groupName)
        {
            // A failed match returns null, never an empty string. The group name must exist in the
            // regex passed in.
            Match match = Regex.Match(partLeaf, regex, RegexOptions.IgnoreCase);
            return !match.Success ? null : match.Groups[groupName].Value;
        }
        public static string _DetailOpOrNull(this string partLeaf) => DetailMatchOrNullImpl(partLeaf, DetailNameRegex, "opNum");
        public static string _DetailJobNumberOrNull(this string partLeaf) => DetailMatchOrNullImpl(partLeaf, DetailNameRegex, "jobNum");
        public static string _DetailNameOrNull(this string partLeaf) => DetailMatchOrNullImpl(partLeaf, DetailNameRegex, "detailName");
        public static string _DetailNumberOrNull(this string partLeaf) => DetailMatchOrNullImpl(partLeaf, DetailNumberRegex, "detailNum");

        /// <summary>
        /// The throwing forms wrap the OrNull forms and raise ArgumentException naming partLeaf on
        /// failure.
        /// </summary>
        public static string _DetailOp(this string partLeaf) => partLeaf._DetailOpOrNull() ?? throw new ArgumentException($"String \"{partLeaf}\" did not have an op number.", nameof(partLeaf));
        public static string _DetailJobNumber(this string partLeaf) => partLeaf._DetailJobNumberOrNull() ?? throw new ArgumentException($"String \"{partLeaf}\" did not have a job number.", nameof(partLeaf));
        public static string _DetailName(this string partLeaf) => partLeaf._DetailNameOrNull() ?? throw new ArgumentException($"String \"{partLeaf}\" did not have a detail name.", nameof(partLeaf));
        public static string _DetailNumber(this string partLeaf) => partLeaf._DetailNumberOrNull() ?? throw new ArgumentException($"String \"{partLeaf}\" did not have a detail number.", nameof(partLeaf));
        
        public static bool _IsDetail(this string partLeaf) => Regex.IsMatch(partLeaf, DetailNameRegex);
        public static bool _IsPartDetail(this string partLeaf) => Regex.IsMatch(partLeaf, DetailNumberRegex);
        
        public static bool _TryParseDetail(this string partString, out string jobNumber, out string op,
            out string partName)
        {
            // Only backslashes count as folder separators, so in "C:/jobs/1234-010-Plate"
            // everything up to the first dash becomes the job number.
            int slash = partString.LastIndexOf('\\');
            string sub = partString;
            if (slash > -1) sub = partString.Substring(slash + 1);

            // A string that ends in a backslash leaves nothing to parse, so all outputs are set to
            // "" and the result is false.
            if (sub.Length == 0)
            {
                jobNumber = "";
                op = "";
                partName = "";
                return false;
            }

            // The string is cut at the first period, not the last, so "1234-010-A.B.prt" gives the
            // name "A".
            int period = sub.IndexOf('.');
            if (period > -1) sub = sub.Substring(0, period);

            int firstDash = sub.IndexOf('-');
            if (firstDash < 0)
            {
                jobNumber = "";
                op = "";
                partName = "";
                return false;
            }

            // Worked example: "C:\\jobs\\1234-010-Base-Plate.prt" becomes "1234-010-Base-Plate".
            // That gives job "1234", op "010" and partName "Base-Plate".
            jobNumber = sub.Substring(0, firstDash);

            int secondDash = sub.IndexOf('-', firstDash + 1);
            if (secondDash < 0)
            {
                // jobNumber was already assigned above, so it is reset here to keep every output
                // empty on failure.
                jobNumber = "";
                op = "";
                partName = "";
                return false;
            }

            op = sub.Substring(firstDash + 1, secondDash - firstDash - 1);

            // The name may be empty, so "1234-010-" returns true with partName "". Pieces are not
            // checked to be digits.
            partName = sub.Substring(secondDash + 1);
            return true;
        }

        public static bool _TryParseDetailJobNumber(this string partString, out string jobNumber)
        {
            return partString._TryParseDetail(out jobNumber, out string _, out string _);
        }

        public static bool _TryParseDetailOp(this string partString, out string op)
        {
            return partString._TryParseDetail(out string _, out op, out string _);
        }

        public static bool _TryParseDetailName(this string partString, out string partName)
        {
            return partString._TryParseDetail(out string _, out string _, out partName);
        }
        
        public static IEnumerable<string> _GetFiles(this string directory, string searchPattern, SearchOption searchOption)
        {
            // The files are listed lazily, so a missing or unreadable directory may fail only when
            // enumeration starts.
            return Directory.EnumerateFiles(directory, searchPattern, searchOption);
        }

        public static IEnumerable<string> _GetFiles(this string directory)
        {
            return Directory.EnumerateFiles(directory);
        }
    }
}
