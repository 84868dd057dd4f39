/*
 * Reads marker-bounded sections of fastener text files and turns their lines into reference set
 * names, screw diameters, preferred-size checks and jack entries, and puts back translucency on
 * the work part's dynamic block or the work component. Section markers are built from the part's
 * units and the fastener kind as ":<units> <kind>:" and ":End <units> <kind>:", then passed with a
 * file path to IO.Input, which returns the lines between them. A "*" right after the leading
 * diameter marks a preferred size. Translucency handling shares the static _translucency field,
 * where -1 means no saved value.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;

using TalvaZa.Extensions;
using Snap.NX;
using NXObject = Snap.NX.NXObject;

namespace TalvaZa.UFuncs.AddFasteners.Obsolete
{
    public class AddFasteners
    {
        #region Private Fields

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
        /// Value put back by UnSetTranslucency; -1 means none is saved, and UnSetTranslucency sets
        /// it back to -1 after using it.
        /// </summary>
        private static int _translucency = -1;
        private const string ShcsStart = ":shcs_start:";

        private const string DowelStart = ":dowel_start:";
        private const string DowelEnd = ":dowel_end:";

        private const string JckScrewTsgStart = ":jck-screw-tsg_start:";
        private const string JckScrewTsgEnd = ":jck-screw-tsg_end:";

        private const string JckScrewStart = ":jck-screw_start:";
        private const string JckScrewEnd = ":jck-screw_end:";

        private const string English = "English";
        private const string Metric = "Metric";

        private const string Screw = "Screw";
        private const string Dowel = "Dowel";
        private const string Jack = "Jack";

        public const string AddFastenersSizeFile = @"U:\nxFiles\UfuncFiles\AddFastenerSizes.txt";

        #endregion

        /// <summary>
        /// Groups a diameter with its short dowel, long dowel and jack text; MetricCycle and
        /// EnglishCycle are static, so one value is shared by every instance rather than held per
        /// entry.
        /// </summary>
        public struct CycleAdd
        {
            #region Public Fields

            public static double MetricCycle;

            public static double EnglishCycle;

            public double Diameter;

            public string ShortDowel;

            public string LongDowel;

            public string JackCycle;

            #endregion

            /// <summary>
            /// Chaining to this() zero-fills the struct before the four fields are set, which C#
            /// requires before assigning through this in a struct constructor.
            /// </summary>
            public CycleAdd(double diameter, string shortDowel, string longDowel, string jackCycle) : this()
            {
                this.Diameter = diameter;
                this.ShortDowel = shortDowel;
                this.LongDowel = longDowel;
                this.JackCycle = jackCycle;
            }
        }

        /// <summary>
        /// Every call reads the size file again; start and end are usually built by GetDelimeters.
        /// </summary>
        public static string[] ReadFastenerFile(string start, string end)
        {
            return IO.Input(AddFastenersSizeFile, start, end);
        }

        public static string[] LoadShcsRefSets()
        {
            return GetRefSets(IO.Input(@"U:\nxFiles\UfuncFiles\Fasteners.txt", ShcsStart, ":shcs_end:"));
        }

        public static string[] LoadDowelRefSets()
        {
            return GetRefSets(IO.Input(@"U:\nxFiles\UfuncFiles\Fasteners.txt", DowelStart, DowelEnd));
        }

        public static string[] LoadJckScrewTsgRefSets()
        {
            return GetRefSets(IO.Input(@"U:\nxFiles\UfuncFiles\Fasteners.txt", JckScrewTsgStart, JckScrewTsgEnd));
        }

        /// <summary>
        /// Drops lines without '*' and keeps the text before the first '*', so "ABC*xyz" yields
        /// "ABC".
        /// </summary>
        private static string[] GetRefSets(System.Collections.Generic.IEnumerable<string> strings)
        {
            return strings.Where(str => str.Contains('*')).Select(str => str.Substring(0, str.IndexOf('*'))).ToArray();
        }

        public static void UnSetTranslucency()
        {
            // Equal tags mean the displayed part is itself the work part, so its dynamic block is
            // changed; otherwise the work component is.
            if (Globals._WorkPart.Tag == Globals._DisplayPart.Tag)
            {
                // With no dynamic block the method returns early and any saved value stays in
                // _translucency.
                if (!Globals._WorkPart._HasDynamicBlock()) return;
                var block = Snap.NX.Block.Wrap(Globals._WorkPart._DynamicBlock().Tag);

                // With nothing saved, only a translucency of exactly 75 is cleared to 0; any other
                // value is left as it is.
                if (_translucency == -1)
                {
                    if (block.Translucency == 75) block.Translucency = 0;
                }
                else
                {
                    // Puts back the saved value and then clears it, so the next call falls back to
                    // the 75 check.
                    block.Translucency = _translucency;
                    _translucency = -1;
                }
            }
            else
            {
                var component = Component.Wrap(Globals._WorkComponent.Tag);

                if (_translucency == -1)
                {
                    if (component.Translucency == 75) component.Translucency = 0;
                }
                else
                {
                    component.Translucency = _translucency;
                    _translucency = -1;
                }
            }
        }

        /// <summary>
        /// Each get reads the file again; nothing is cached.
        /// </summary>
        public static string[] GetMetricShcs
        {
            get
            {
                return IO.Input(AddFastenersSizeFile, MetricScrewStart, MetricScrewEnd);
            }
        }

        public static string[] GetEnglishShcs
        {
            get
            {
                return IO.Input(AddFastenersSizeFile, EnglishScrewStart, EnglishScrewEnd);
            }
        }

        /// <summary>
        /// Keeps the text before the first space of each line, with any "*" left in, unlike the
        /// English version; a line without a space gives IndexOf -1 and Substring throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string[] GetMetricShcsDiameters
        {
            get
            {
                var diameters = new System.Collections.Generic.List<string>();
                foreach (var s in GetMetricShcs)
                {
                    var i = s.IndexOf(" ");
                    var diameter = s.Substring(0, i);
                    diameters.Add(diameter);
                }
                return diameters.ToArray();
            }
        }

        public static string[] GetEnglishShcsDiameters
        {
            get
            {
                var diameters = new System.Collections.Generic.List<string>();
                foreach (var s in GetEnglishShcs)
                {
                    var i = s.IndexOf(" ");
                    var diameter = s.Substring(0, i);
                    // Removes the preferred mark, so "10* 25" gives "10".
                    diameters.Add(diameter.Replace("*", ""));
                }
                return diameters.ToArray();
            }
        }

        /// <summary>
        /// Every unit other than Millimeters maps to the English section.
        /// </summary>
        private static string GetDelimeters(BasePart.Units unit)
        {
            return unit == BasePart.Units.Millimeters ? Metric : English;
        }

        /// <summary>
        /// JigJack and JackScrew share the Jack section; any other value throws ArgumentException.
        /// </summary>
        private static string GetDelimeters(FastenerEnum fastenerType)
        {
            switch (fastenerType)
            {
                case FastenerEnum.Shcs:
                    return Screw;
                case FastenerEnum.Dowel:
                    return Dowel;
                case FastenerEnum.JigJack:
                case FastenerEnum.JackScrew:
                    return Jack;
                default:
                    throw new ArgumentException("Invalid Exception in TalvaZa.UF.UFuncs.AddFasteners.GetDelimeters");
            }
        }

        private static void GetDelimeters(FastenerEnum fastenerType, out string start, out string end, BasePart.Units unit = BasePart.Units.Millimeters)
        {
            var fastener = GetDelimeters(fastenerType);
            var units = GetDelimeters(unit);

            // For Shcs in Millimeters this gives ":Metric Screw:" and ":End Metric Screw:", the
            // same text as MetricScrewStart and MetricScrewEnd.
            start = ":" + units + " " + fastener + ":";
            end = ":End " + units + " " + fastener + ":";
        }

        public static bool IsValidDiameter(string diameter, BasePart.Units unit = BasePart.Units.Millimeters)
        {
            var shcs = GetShcs(unit);
            // The line's diameter, without its "*" mark, must be the whole argument, so "1" is
            // not accepted for a line that starts with "12".
            foreach (var s in shcs)
                if (s.Replace("*", "").StartsWith(diameter + " ")) return true;
            return false;
        }

        public static bool IsPreferredDiameter(string diameter, BasePart.Units unit = BasePart.Units.Millimeters)
        {
            // The "*" is stripped first, so "10*" and "10" are checked alike; a size is preferred
            // only when a line starts with it followed directly by "*", so "10* 25" matches and
            // "10 25" does not.
            diameter = diameter.Replace("*", "");
            var isPreferred = GetShcs(unit).AsEnumerable().Any(s => s.StartsWith(diameter + "*"));
            return isPreferred;
        }

        /// <summary>
        /// Reads the screw section for the given units, which default to Millimeters and so to the
        /// metric section.
        /// </summary>
        private static string[] GetShcs(BasePart.Units unit = BasePart.Units.Millimeters)
        {
            string start;
            string end;
            GetDelimeters(FastenerEnum.Shcs, out start, out end, unit);
            var shcs = ReadFastenerFile(start, end);
            return shcs;
        }

        /// <summary>
        /// Throws InvalidOperationException when the diameter is not listed for the units, or, with
        /// preferred set, when it is not marked preferred.
        /// </summary>
        public static string[] GetShcsLengths(string diameter, BasePart.Units unit = BasePart.Units.Millimeters, bool preferred = false)
        {
            if (preferred)
            {
                if (!IsPreferredDiameter(diameter, unit)) throw new InvalidOperationException();
            }
            else
            {
                if (!IsValidDiameter(diameter, unit)) throw new InvalidOperationException();
            }

            var shcs = GetShcs(unit);
            return null;
        }

        /// <summary>
        /// JigJack selects the shared Jack section, so Millimeters reads the lines between ":Metric
        /// Jack:" and ":End Metric Jack:".
        /// </summary>
        public static string[] GetJigsAndJacks(BasePart.Units unit = BasePart.Units.Millimeters)
        {
            string start;
            string end;
            GetDelimeters(FastenerEnum.JigJack, out start, out end, unit);
            return ReadFastenerFile(start, end);
        }
    }
}
