/*
 * Classifies part and component names as fasteners by looking for fixed substrings, and reads
 * fastener sizes from one shared text file. The name checks feed GetFastenerType and
 * GetFastenerLength. Each table reader picks a start and end marker pair by the metric flag and
 * passes them with the file path to Methods.Input. It then parses the returned lines by splitting
 * on spaces. A screw line holds a diameter followed by its lengths, and a cycle-add line holds a
 * size key followed by value columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TalvaZa.src.UFuncs.AddFasteners1;

namespace TalvaZa.UFuncs.AddFasteners1
{
    public static class Fastener
    {
        /// <summary>
        /// These tokens are matched with string.Contains, so matching is case-sensitive and can hit
        /// anywhere in the name.
        /// </summary>
        private const string Shcs = "shcs";
        private const string Dowel = "dwl";
        private const string JackScrew = "jck-screw";
        private const string Tsg = "tsg";

        private const string EnglishScrewStart = ":English Screw:";
        private const string EnglishScrewEnd = ":End English Screw:";
        private const string MetricScrewStart = ":Metric Screw:";
        private const string MetricScrewEnd = ":End Metric Screw:";

        private const string EnglishDowelStart = ":English Dowel:";
        private const string EnglishDowelEnd = ":End English Dowel:";
        private const string MetricDowelStart = ":Metric Dowel:";
        private const string MetricDowelEnd = ":End Metric Dowel:";

        private const string EnglishJackStart = ":English Jack:";
        private const string EnglishJackEnd = ":End English Jack:";
        private const string MetricJackStart = ":Metric Jack:";
        private const string MetricJackEnd = ":End Metric Jack:";

        /// <summary>
        /// This single file path is used by every table reader in this class.
        /// </summary>
        public const string AddFastenersFiles = @"U:\nxFiles\UfuncFiles\AddFastenerSizes.txt";

        /// <summary>
        /// A name counts as a fastener when it matches any one of the four kinds.
        /// </summary>
        public static bool IsFastener(string path) => IsShcs(path) || IsDowel(path) || IsJigJack(path) ||
                                                             IsJackScrew(path);
        public static bool IsFastener(NXOpen.Assemblies.Component component) => IsFastener(component.DisplayName);

        public static bool IsFastener(Snap.NX.Component component) => IsFastener(component.NXOpenComponent);
        /// <summary>
        /// Parts are checked by file name without extension, while components are checked by
        /// DisplayName.
        /// </summary>
        public static bool IsFastener(NXOpen.Part nxPart) => IsFastener(Path.GetFileNameWithoutExtension(nxPart.FullPath));

        public static bool IsShcs(string path) => path.Contains(Shcs);
        public static bool IsDowel(string path) => path.Contains(Dowel);
        /// <summary>
        /// A name with both the jack-screw token and "tsg" is a jig jack, and without "tsg" it is a
        /// plain jack screw, so the two checks never both hold.
        /// </summary>
        public static bool IsJigJack(string path) => path.Contains(JackScrew) && path.Contains(Tsg);

        public static bool IsJackScrew(string path) => path.Contains(JackScrew) && !path.Contains(Tsg);

        public static FastenerEnum GetFastenerType(NXOpen.Assemblies.Component nxComp)
        {
            return GetFastenerType(nxComp.DisplayName);
        }

        public static FastenerEnum GetFastenerType(string path)
        {
            string name = Path.GetFileNameWithoutExtension(path);

            // The checks run in this order, so a name containing both "shcs" and "dwl" is typed as
            // Shcs. Names matching no kind throw ArgumentException.
            if (IsShcs(name))
                return FastenerEnum.Shcs;
            if (IsDowel(name))
                return FastenerEnum.Dowel;
            if (IsJigJack(name))
                return FastenerEnum.JigJack;
            if (IsJackScrew(name))
                return FastenerEnum.JackScrew;
            throw new ArgumentException("Not a fastener.", nameof(path));
        }

        static string GetScrewStart(bool isMetric) => isMetric ? MetricScrewStart : EnglishScrewStart;
        static string GetScrewEnd(bool isMetric) => isMetric ? MetricScrewEnd : EnglishScrewEnd;

        static string GetDowelStart(bool isMetric) => isMetric ? MetricDowelStart : EnglishDowelStart;
        static string GetDowelEnd(bool isMetric) => isMetric ? MetricDowelEnd : EnglishDowelEnd;

        static string GetJigJackStart(bool isMetric) => isMetric ? MetricJackStart : EnglishJackStart;
        static string GetJigJackEnd(bool isMetric) => isMetric ? MetricJackEnd : EnglishJackEnd;

        public static string[] GetFastenerDiameters(bool isMetric)
        {
            var strings = Methods.Input(AddFastenersFiles, GetScrewStart(isMetric), GetScrewEnd(isMetric));
            // The diameter is the text before the first space of each line, so every line in the
            // screw section must contain a space for Substring to succeed.
            return strings.Select(str => new {str, index = str.IndexOf(" ", StringComparison.Ordinal)}).Select(c => c.str.Substring(0, c.index)).ToArray();
        }

        public static IEnumerable<string> GetFastenerLengths(bool isMetric, string diameter, bool onlyPreferred = false)
        {
            var strings = Methods.Input(AddFastenersFiles, GetScrewStart(isMetric), GetScrewEnd(isMetric));
            
            var stringList = strings.ToList();
            // The first line whose text starts with the given diameter is used as that diameter's
            // row.
            int index = stringList.FindIndex(s => s.StartsWith(diameter));
            if (index < 0)
                throw new ArgumentException("Improper Diameter", nameof(diameter));

            int diaIndex = strings[index].IndexOf(" ", StringComparison.Ordinal);

            // The lengths are the space-separated tokens after the diameter. For example, "0.25
            // 0.5 0.75* 1*" yields ["0.5", "0.75*", "1*"].
            var output = strings[index].Substring(diaIndex + 1).Split(' ');

            // A trailing asterisk marks a preferred length. If onlyPreferred is set but nothing is
            // starred, all lengths are returned.
            if (onlyPreferred && output.Any(s => s.EndsWith("*")))
                return output.Where(s => s.EndsWith("*")).ToArray();

            return output;
        }

        public static string[] GetDowels(bool isMetric) => Methods.Input(AddFastenersFiles, GetDowelStart(isMetric), GetDowelEnd(isMetric));

        public static string[] GetJigJacks(bool isMetric) => Methods.Input(AddFastenersFiles, GetJigJackStart(isMetric), GetJigJackEnd(isMetric));

        public static string GetFastenerLength(string fastenerDisplayName)
        {
            if(string.IsNullOrEmpty(fastenerDisplayName) ||
               string.IsNullOrWhiteSpace(fastenerDisplayName))
                throw new ArgumentNullException(nameof(fastenerDisplayName));

            if (!IsFastener(fastenerDisplayName))
                throw new Exception("NotAFastenerException");
            if (!IsShcs(fastenerDisplayName) && !IsDowel(fastenerDisplayName))
                throw new ArgumentException("Not a shcs or a dowel.", nameof(fastenerDisplayName));

            // The length is the text after the last '-'. For example, "x-dwl-20" gives "20", and a
            // name with no '-' is returned whole.
            var start = fastenerDisplayName.LastIndexOf('-');
            var fastenerLength = fastenerDisplayName.Substring(start + 1);
            return fastenerLength;
        }

        public static bool IsFastenerMetric(string fastenerDisplayName)
        {
            // Any occurrence of "mm" in the name makes it metric.
            return fastenerDisplayName.Contains("mm");
        }

        static string[] ReadLines(string fastenerDisplayName)
        {
            var metric = IsFastenerMetric(fastenerDisplayName);

            var start = metric ? ":METRIC_CYCLE_ADD:" : ":ENGLISH_CYCLE_ADD:";
            var end = metric ? ":END_METRIC_CYCLE_ADD:" : ":END_ENGLISH_CYCLE_ADD:";

            return Methods.Input(AddFastenersFiles, start, end);
        }

        public static string GetCycleAddDowel(string fastenerDisplayName)
        {
            var data = ReadLines(fastenerDisplayName);

            // The row key is the name up to "mm" for metric, so "10mm-dwl-30" gives "10". For
            // English it is the name up to the first '-', which must be present.
            var stopIndex = IsFastenerMetric(fastenerDisplayName)
                ? fastenerDisplayName.IndexOf("mm", StringComparison.Ordinal)
                : fastenerDisplayName.IndexOf('-');

            var startsWith = fastenerDisplayName.Substring(0, stopIndex);

            var keyLine = data.ToList().Find(s => s.StartsWith(startsWith));
            if (keyLine == null)
            {
                // The fallback compares integer values, so the key "08" matches a row starting "8
                // ". Single throws unless exactly one row matches.
                keyLine = data.Where(s => s.IndexOf(' ') >= 0).Single(s => int.Parse(s.Substring(0, s.IndexOf(' '))) == int.Parse(startsWith));
            }

            // The name must be a shcs or dowel ending in an integer length, or GetFastenerLength
            // or int.Parse throws.
            var length = int.Parse(GetFastenerLength(fastenerDisplayName));
            var split = keyLine.Split(' ');

            // The section's first line is a threshold length. With a threshold of 25, a length of
            // 30 picks column 2, while 25 picks column 1.
            var num = int.Parse(data[0]);

            return num < length ? split[2] : split[1];
        }

        public static string GetCycleAddJigJack(string fastenerDisplayName)
        {
            var data = ReadLines(fastenerDisplayName);

            var stopIndex = IsFastenerMetric(fastenerDisplayName)
                ? fastenerDisplayName.IndexOf("mm", StringComparison.Ordinal)
                : fastenerDisplayName.IndexOf('-');

            var startsWith = fastenerDisplayName.Substring(0, stopIndex);

            // The key is built the same way as for dowels. The value comes from a fixed column of
            // the row and does not depend on length.
            var keyLine = data.ToList().Find(s => s.StartsWith(startsWith));
            if (keyLine == null)
            {
                keyLine = data.Where(s => s.IndexOf(' ') >= 0).Single(s => int.Parse(s.Substring(0, s.IndexOf(' '))) == int.Parse(startsWith));
            }

           
            var split = keyLine.Split(' ');

            // Column 3 of the key row is returned, so jig-jack rows need at least four
            // space-separated fields.
            return split[3];
        }
    }
}
