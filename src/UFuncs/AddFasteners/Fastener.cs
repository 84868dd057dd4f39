using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NXOpen.Assemblies;
using TalvaZa.Extensions;

namespace TalvaZa.UFuncs.AddFasteners
{
    /// <summary>
    ///     Reads fastener sizes and cycle add values from the fastener sizes file in the U:Drive.
    ///     Sections of the file are read between start and end delimiters.
    /// </summary>
    public static class Fastener
    {
        /// <summary>
        /// Every call in this class opens and reads this file again, so edits to the file take
        /// effect on the next call.
        /// </summary>
        public const string AddFastenersFiles = @"U:\nxFiles\UfuncFiles\AddFastenerSizes.txt";

        /// <summary>
        ///     Return the fastener type of a component.
        /// </summary>
        /// <param name="nxComp"><see cref="Component"/></param>
        /// <exception cref="ArgumentException">Path is not a fastener 
        /// <see cref="Extensions.Extensions_Fastener._IsFastener(string)"/></exception>
        /// <returns><see cref="FastenerEnum"/></returns>
        public static FastenerEnum GetFastenerType(Component nxComp) => GetFastenerType(nxComp.DisplayName);
        
        /// <summary>
        ///     Return the fastener type of a full path to fastener.
        /// </summary>
        /// <param name="path">Full path to fasterner</param>
        /// <exception cref="ArgumentException">Path is not a fastener 
        /// <see cref="Extensions.Extensions_Fastener._IsFastener(string)"/></exception>
        /// <returns><see cref="FastenerEnum"/></returns>
        public static FastenerEnum GetFastenerType(string path)
        {
            // Only the file name is tested, so the folder and extension of a full path never
            // affect the result.
            var fileName = Path.GetFileNameWithoutExtension(path);
            // The checks run in order and the first match wins, so a name passing several tests
            // gets the earlier type.
            if (fileName._IsShcs()) return FastenerEnum.Shcs;
            if (fileName._IsDwl()) return FastenerEnum.Dowel;
            if (fileName._IsJckScrewTsg()) return FastenerEnum.JigJack;
            if (fileName._IsJckScrew()) return FastenerEnum.JackScrew;
            throw new ArgumentException("Not a fastener.", nameof(path));
        }

        #region Fastener Diameters and Lengths
        /// <summary>
        ///     Returns the delimiters used to access the fastener information in the fastener sizes file.
        /// </summary>
        /// <param name="isMetric"> If true, returns the delimiter for the metric fasteners, if false it returns the one for the English fasteners. </param>
        /// <returns> Returns the delimiter string. </returns>
        private static string GetScrewStart(bool isMetric)     => isMetric ? ":Metric Screw:"     : ":English Screw:";
        /// <summary>
        /// Each delimiter must equal a whole line of the sizes file, colons and case included,
        /// because IO.Input compares lines with ==.
        /// </summary>
        private static string GetScrewEnd(bool isMetric)       => isMetric ? ":End Metric Screw:" : ":End English Screw:";
        private static string GetDowelStart(bool isMetric)     => isMetric ? ":Metric Dowel:"     : ":English Dowel:";
        private static string GetDowelEnd(bool isMetric)       => isMetric ? ":End Metric Dowel:" : ":End English Dowel:";
        private static string GetJigJackStart(bool isMetric)   => isMetric ? ":Metric Jack:"      : ":English Jack:";
        private static string GetJigJackEnd(bool isMetric)     => isMetric ? ":End Metric Jack:"  : ":End English Jack:";

        /// <summary>
        ///     Parses out the size of the screw only.
        /// </summary>
        public static string[] GetFastenerDiameters(bool isMetric)
        {
            var inputs  = IO.Input(AddFastenersFiles, GetScrewStart(isMetric), GetScrewEnd(isMetric));
            // The diameter is the text before the first space of each line. A line with no space
            // gives index -1, and Substring then throws.
            return inputs.Select(str => new {str, index = str.IndexOf(" ", StringComparison.Ordinal)})
                         .Select(c => c.str.Substring(0, c.index)).ToArray();
        }

        /// <summary>
        ///     Gets the lengths the mach screws and cap screws come in
        ///     for a given diameter.
        /// </summary>
        /// <param name="isMetric"> Whether it's a metric screw or an English screw. </param>
        /// <param name="diameter"> The diameter of the screw you want the lengths for. </param>
        /// <param name="onlyPreferred"> Only return preferred lengths, if there are any. </param>
        /// <returns> List of strings of the lengths screws available. </returns>
        public static IEnumerable<string> GetFastenerLengths(bool isMetric, string diameter, bool onlyPreferred =false)
        {
            var diaList = IO.Input(AddFastenersFiles, GetScrewStart(isMetric), GetScrewEnd(isMetric));
            // StartsWith matches a prefix, so the first line that begins with the diameter text is
            // used. The order of lines in the file decides between overlapping prefixes.
            int index = diaList.ToList().FindIndex(s => s.StartsWith(diameter));
            if(index < 0)   throw new ArgumentException( "Improper Diameter", nameof(diameter));
            int i = diaList[index].IndexOf(" ", StringComparison.Ordinal);
            // Everything after the first space is split on single spaces. For example, "A 10 12*
            // 16" gives {"10", "12*", "16"}. Double spaces give empty entries.
            var returnString = diaList[index].Substring(i + 1).Split(' ');

            // Preferred lengths end with an asterisk, and it stays in the returned strings. If no
            // length is marked, all lengths are returned even when onlyPreferred is true.
            return onlyPreferred && returnString.Any(s => s.EndsWith("*"))
                ? returnString.Where(s => s.EndsWith("*")).ToArray()
                : returnString;
        }

        /// <summary>
        /// These return the whole section lines without parsing them.
        /// </summary>
        public static string[]                 GetDowels(bool isMetric)   => IO.Input(AddFastenersFiles, GetDowelStart(isMetric), GetDowelEnd(isMetric));
        public static string[]                 GetJigJacks(bool isMetric) => IO.Input(AddFastenersFiles, GetJigJackStart(isMetric), GetJigJackEnd(isMetric));
       

        #endregion
        #region Fastener Display Name parsing

        /// <summary>
        ///     Returns the fastener length of a given itemDisplayName.
        /// </summary>
        /// <param name="fastenerDisplayName"> itemDisplayName given from a fastener. </param>
        public static string GetFastenerLength(string fastenerDisplayName)
        {
            // Null, empty or blank input all throw ArgumentNullException.
            if (string.IsNullOrEmpty(fastenerDisplayName) || string.IsNullOrWhiteSpace(fastenerDisplayName))
                throw new ArgumentNullException(nameof(fastenerDisplayName));
            if (!fastenerDisplayName._IsFastener())
                throw new Exception("NotAFastenerException");
            if (!fastenerDisplayName._IsShcs() && !fastenerDisplayName._IsDwl())
                throw new ArgumentException("Not a shcs or a dowel.", nameof(fastenerDisplayName));

            // The length is the text after the last hyphen, so "X-20" gives "20". With no hyphen,
            // LastIndexOf gives -1 and the whole name is returned.
            int index = fastenerDisplayName.LastIndexOf('-');
            string returnString = fastenerDisplayName.Substring(index + 1);
            return returnString;
        }

        /// <summary>
        /// Check to see if the part is metric by reading the display name.
        /// </summary>
        public static bool IsFastenerMetric(string fastenerDisplayName)
        {
            // This is an ordinal, case-sensitive test: "mm" anywhere in the name counts as metric.
            // A null name throws.
            return fastenerDisplayName.Contains("mm");
        }
        #endregion

        #region Cycle Add

        /// <summary>
        ///     Return the list of cycles in the text to read from.
        /// </summary>
        private static string[] ReadLines(string fastenerDisplayName)
        {
            var isMetric = IsFastenerMetric(fastenerDisplayName);
            // The cycle-add sections use upper-case delimiters with underscores, unlike the size
            // sections.
            var startDelimiter = isMetric ? ":METRIC_CYCLE_ADD:" : ":ENGLISH_CYCLE_ADD:";
            var endDelimiter = isMetric ? ":END_METRIC_CYCLE_ADD:" : ":END_ENGLISH_CYCLE_ADD:";

            return IO.Input(AddFastenersFiles, startDelimiter, endDelimiter);
        }

        /// <summary>
        ///     Returns the value of the dowel
        /// </summary>
        /// <returns> Returns the string value of the corresponding dowel. </returns>
        public static string GetCycleAddDowel(string fastenerDisplayName)
        {
            var input = ReadLines(fastenerDisplayName);

            // The lookup key is the text before "mm" in metric names, or before the first hyphen
            // in English names. If that marker is missing, index is -1 and Substring throws.
            int index = IsFastenerMetric(fastenerDisplayName)
                ? fastenerDisplayName.IndexOf("mm", StringComparison.Ordinal)
                : fastenerDisplayName.IndexOf('-');
            string itemDisplayName = fastenerDisplayName.Substring(0, index);
            // A line starting with the key is used first. Otherwise each line's first field is
            // compared as an integer: exactly one line must match, or Single throws. A field that
            // is not an integer throws FormatException.
            var rString = input.ToList().Find(s => s.StartsWith(itemDisplayName)) ??
                          input.Where(s => s.IndexOf(' ') >= 0)
                               .Single(s => int.Parse(s.Substring(0, s.IndexOf(' '))) == int.Parse(itemDisplayName));
            int fsLength    = int.Parse(GetFastenerLength(fastenerDisplayName));
            var returnVals    = rString.Split(' ');
            // The first section line is read as a length threshold. Lengths up to it take the
            // second field, longer ones the third. For example, threshold 30 and length 40 give
            // returnVals[2].
            int line3Length = int.Parse(input[0]);
            return line3Length < fsLength ? returnVals[2] : returnVals[1];
        }

        /// <summary>
        ///     Returns the value of the Jig/JackScrew set
        /// </summary>
        /// <returns> Returns the corresponding jig/jack screw value in a string. </returns>
        public static string GetCycleAddJigJack(string fastenerDisplayName)
        {
            var input = ReadLines(fastenerDisplayName);

            int index = IsFastenerMetric(fastenerDisplayName)
                ? fastenerDisplayName.IndexOf("mm", StringComparison.Ordinal)
                : fastenerDisplayName.IndexOf('-');
            string itemDisplayName = fastenerDisplayName.Substring(0, index);
            var returnString = input.ToList().Find(s => s.StartsWith(itemDisplayName)) ??
                               input.Where(s => s.IndexOf(' ') >= 0)
                                    .Single(s => int.Parse(s.Substring(0, s.IndexOf(' '))) ==
                                                 int.Parse(itemDisplayName));

            var values = returnString.Split(' ');
            // The fourth space-separated field is the jig/jack value. A line with fewer fields
            // throws IndexOutOfRangeException.
            return values[3];
        }
        #endregion
    }
}
