/*
 * Recognises fastener names with regular expressions and extracts their numeric sizes. One private
 * matcher, FastenerInfo, runs every pattern case-insensitively. The string overloads call it, the
 * int overloads parse its captured digits, and the Part and Component overloads forward part.Leaf
 * or component.DisplayName to the string versions. Names of the shcs and dwl kinds carry a
 * diameter and a length, while the jck-screw kinds carry only a diameter and allow a leading
 * underscore. _IsFastener tries the four kinds in a fixed order and reports the first match.
 */
using Snap;
using NXOpen;
using NXOpen.UF;
using NXOpen.Features;
using NXOpen.Utilities;
using TalvaZa.Extensions;
using TalvaZa.Utilities;
using NXOpen.Assemblies;
using System.Text.RegularExpressions;

namespace TalvaZa.Extensions
{
    /// <summary>
    /// Overloads differ only in subject and in whether sizes come back as strings or ints. The Part
    /// and Component versions pass their name unchanged, so that whole string must fit one anchored
    /// pattern. Out values the caller does not ask for are discarded with out _.
    /// </summary>
    public static class Extensions_Fastener
    {
        //file._IsShcs()
        public static bool _IsShcs(this string file) =>
            _IsShcs(file, out string _);

        //file._IsDwl()
        public static bool _IsDwl(this string file) =>
            _IsDwl(file, out string _);

        //file._IsJckScrew()
        public static bool _IsJckScrew(this string file) =>
            _IsJckScrew(file, out string _);

        //file._IsJckScrewTsg()
        public static bool _IsJckScrewTsg(this string file) =>
            _IsJckScrewTsg(file, out string _);

        //file._IsFastener()
        public static bool _IsFastener(this string file) =>
            _IsFastener(file, out string _);

        //file._IsShcs()
        public static bool _IsShcs(this string file, out string diameter, out string length) =>
            FastenerInfo(file, @"^(?<diameter>\d+)(?:mm)?-shcs-(?<length>\d+)$", out diameter, out length);

        //file._IsDwl()
        public static bool _IsDwl(this string file, out string diameter, out string length) =>
            FastenerInfo(file, @"^(?<diameter>\d+)(?:mm)?-dwl-(?<length>\d+)$", out diameter, out length);

        /// <summary>
        /// Every pattern is anchored with ^ and $ and names a diameter group; the shcs and dwl
        /// patterns also name a length. Examples: "10mm-shcs-40" gives "10" and "40", "6-dwl-20"
        /// gives "6" and "20", and "_8-jck-screw" gives "8". "8-jck-screw-tsg" matches only the tsg
        /// pattern, because the plain pattern must end at -screw.
        /// </summary>
        private static bool FastenerInfo(string file, string regex, out string diameter, out string length)
        {
            // IgnoreCase lets "10MM-SHCS-40" match like the lower-case form; nothing else is
            // normalised, so leading spaces or a path prefix make the anchored match fail.
            var match = Regex.Match(file, regex, RegexOptions.IgnoreCase);
            if (!match.Success)
            {
                // On no match, both outs are set to empty strings rather than null, and the bool
                // is the only success signal.
                diameter = string.Empty;
                length = string.Empty;
                return false;
            }
            diameter = match.Groups["diameter"].Value;
            // Patterns without a length group still reach this line, where Groups returns an
            // unmatched group whose Value is empty.
            length = match.Groups["length"].Value;
            return true;
        }

        //file._IsShcs()
        public static bool _IsShcs(this string file, out string diameter) =>
            _IsShcs(file, out diameter, out _);

        //file._IsDwl()
        public static bool _IsDwl(this string file, out string diameter) =>
            _IsDwl(file, out diameter, out _);

        //file._IsJckScrew()
        public static bool _IsJckScrew(this string file, out string diameter) =>
            FastenerInfo(file, @"^_?(?<diameter>\d+)(?:mm)?-jck-screw$", out diameter, out _);

        //file._IsJckScrewTsg()
        public static bool _IsJckScrewTsg(this string file, out string diameter) =>
            FastenerInfo(file, @"^_?(?<diameter>\d+)(?:mm)?-jck-screw-tsg$", out diameter, out _);

        //file._IsFastener()
        public static bool _IsFastener(this string file, out string diameter)
        {
            // Kinds are tried in this order, and each failed attempt resets diameter to empty. On
            // a full miss it ends as an empty string; on a match it holds the digits of the first
            // kind that matched.
            if (_IsShcs(file, out diameter)) return true;
            if (_IsDwl(file, out diameter)) return true;
            if (_IsJckScrew(file, out diameter)) return true;
            if (_IsJckScrewTsg(file, out diameter)) return true;
            return false;
        }

        //file._IsShcs()
        public static bool _IsShcs(this string file, out int diameter, out int length)
        {
            if (file._IsShcs(out string strDiameter, out string strLength))
            {
                // Reached only after a match, so both strings are all digits. int.Parse still
                // throws OverflowException when they exceed int range, such as "99999999999".
                diameter = int.Parse(strDiameter);
                length = int.Parse(strLength);
                return true;
            }
            // Zero is the no-match value, but a matched "0-shcs-5" also gives diameter 0, so only
            // the return value tells the two cases apart.
            diameter = 0;
            length = 0;
            return false;
        }

        //file._IsDwl()
        public static bool _IsDwl(this string file, out int diameter, out int length)
        {
            if (file._IsDwl(out string strDiameter, out string strLength))
            {
                diameter = int.Parse(strDiameter);
                length = int.Parse(strLength);
                return true;
            }
            diameter = 0;
            length = 0;
            return false;
        }

        //file._IsShcs()
        public static bool _IsShcs(this string file, out int diameter) =>
            _IsShcs(file, out diameter, out _);

        //file._IsDwl()
        public static bool _IsDwl(this string file, out int diameter) =>
            _IsDwl(file, out diameter, out _);

        //file._IsJckScrew()
        public static bool _IsJckScrew(this string file, out int diameter)
        {
            // Same parse-or-zero scheme as the shcs and dwl int overloads, applied to the diameter
            // only.
            if (file._IsJckScrew(out string strDiameter))
            {
                diameter = int.Parse(strDiameter);
                return true;
            }
            diameter = 0;
            return false;
        }

        //file._IsJckScrewTsg()
        public static bool _IsJckScrewTsg(this string file, out int diameter)
        {
            if (file._IsJckScrewTsg(out string strDiameter))
            {
                diameter = int.Parse(strDiameter);
                return true;
            }
            diameter = 0;
            return false;
        }

        //file._IsFastener()
        public static bool _IsFastener(this string file, out int diameter)
        {
            // Parses the diameter of whichever kind matched first; the int overload does not
            // report which kind it was.
            if (_IsFastener(file, out string strDiameter))
            {
                diameter = int.Parse(strDiameter);
                return true;
            }
            diameter = 0;
            return false;
        }

        //part._IsShcs()
        public static bool _IsShcs(this Part part) =>
            _IsShcs(part.Leaf);

        //part._IsDwl()
        public static bool _IsDwl(this Part part) =>
            _IsDwl(part.Leaf);

        //part._IsJckScrew()
        public static bool _IsJckScrew(this Part part) =>
            _IsJckScrew(part.Leaf);

        //part._IsJckScrewTsg()
        public static bool _IsJckScrewTsg(this Part part) =>
            _IsJckScrewTsg(part.Leaf);

        //part._IsFastener()
        public static bool _IsFastener(this Part part) =>
            _IsFastener(part.Leaf);

        //part._IsShcs()
        public static bool _IsShcs(this Part part, out string diameter, out string length) =>
            part.Leaf._IsShcs(out diameter, out length);

        //part._IsDwl()
        public static bool _IsDwl(this Part part, out string diameter, out string length) =>
            part.Leaf._IsDwl(out diameter, out length);

        //part._IsShcs()
        public static bool _IsShcs(this Part part, out string diameter) =>
            _IsShcs(part.Leaf, out diameter);

        //part._IsDwl()
        public static bool _IsDwl(this Part part, out string diameter) =>
            _IsDwl(part.Leaf, out diameter);

        //part._IsJckScrew()
        public static bool _IsJckScrew(this Part part, out string diameter) =>
            _IsJckScrew(part.Leaf, out diameter);

        //part._IsJckScrewTsg()
        public static bool _IsJckScrewTsg(this Part part, out string diameter) =>
            _IsJckScrewTsg(part.Leaf, out diameter);

        //part._IsFastener()
        public static bool _IsFastener(this Part part, out string diameter) =>
            _IsFastener(part.Leaf, out diameter);

        //part._IsShcs()
        public static bool _IsShcs(this Part part, out int diameter, out int length) =>
            part.Leaf._IsShcs(out diameter, out length);

        //part._IsDwl()
        public static bool _IsDwl(this Part part, out int diameter, out int length) =>
            part.Leaf._IsDwl(out diameter, out length);

        //part._IsShcs()
        public static bool _IsShcs(this Part part, out int diameter) =>
            _IsShcs(part.Leaf, out diameter);

        //part._IsDwl()
        public static bool _IsDwl(this Part part, out int diameter) =>
            _IsDwl(part.Leaf, out diameter);

        //part._IsJckScrew()
        public static bool _IsJckScrew(this Part part, out int diameter) =>
            _IsJckScrew(part.Leaf, out diameter);

        //part._IsJckScrewTsg()
        public static bool _IsJckScrewTsg(this Part part, out int diameter) =>
            _IsJckScrewTsg(part.Leaf, out diameter);

        //part._IsFastener()
        public static bool _IsFastener(this Part part, out int diameter) =>
            _IsFastener(part.Leaf, out diameter);

        //component._IsShcs()
        public static bool _IsShcs(this Component component) =>
            _IsShcs(component.DisplayName);

        //component._IsDwl()
        public static bool _IsDwl(this Component component) =>
            _IsDwl(component.DisplayName);

        //component._IsJckScrew()
        public static bool _IsJckScrew(this Component component) =>
            _IsJckScrew(component.DisplayName);

        //component._IsJckScrewTsg()
        public static bool _IsJckScrewTsg(this Component component) =>
            _IsJckScrewTsg(component.DisplayName);

        //component._IsFastener()
        public static bool _IsFastener(this Component component) =>
            _IsFastener(component.DisplayName);

        //component._IsShcs()
        public static bool _IsShcs(this Component component, out string diameter, out string length) =>
            _IsShcs(component.DisplayName, out diameter, out length);

        //component._IsDwl()
        public static bool _IsDwl(this Component component, out string diameter, out string length) =>
            _IsDwl(component.DisplayName, out diameter, out length);

        //component._IsShcs()
        public static bool _IsShcs(this Component component, out string diameter) =>
            _IsShcs(component.DisplayName, out diameter);

        //component._IsDwl()
        public static bool _IsDwl(this Component component, out string diameter) =>
            _IsDwl(component.DisplayName, out diameter);

        //component._IsJckScrew()
        public static bool _IsJckScrew(this Component component, out string diameter) =>
            _IsJckScrew(component.DisplayName, out diameter);

        //component._IsJckScrewTsg()
        public static bool _IsJckScrewTsg(this Component component, out string diameter) =>
            _IsJckScrewTsg(component.DisplayName, out diameter);

        //component._IsFastener()
        public static bool _IsFastener(this Component component, out string diameter) =>
            _IsFastener(component.DisplayName, out diameter);

        //component._IsShcs()
        public static bool _IsShcs(this Component component, out int diameter, out int length) =>
            _IsShcs(component.DisplayName, out diameter, out length);

        //component._IsDwl()
        public static bool _IsDwl(this Component component, out int diameter, out int length) =>
            _IsDwl(component.DisplayName, out diameter, out length);

        //component._IsShcs()
        public static bool _IsShcs(this Component component, out int diameter) =>
            _IsShcs(component.DisplayName, out diameter);

        //component._IsDwl()
        public static bool _IsDwl(this Component component, out int diameter) =>
            _IsDwl(component.DisplayName, out diameter);

        //component._IsJckScrew()
        public static bool _IsJckScrew(this Component component, out int diameter) =>
            _IsJckScrew(component.DisplayName, out diameter);

        //component._IsJckScrewTsg()
        public static bool _IsJckScrewTsg(this Component component, out int diameter) =>
            _IsJckScrewTsg(component.DisplayName, out diameter);

        //component._IsFastener()
        public static bool _IsFastener(this Component component, out int diameter) =>
            _IsFastener(component.DisplayName, out diameter);
    }
}
