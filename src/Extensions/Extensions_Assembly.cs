/*
 * Tests whether a name has the shape digits-digits-suffix for one of seven suffixes, ignoring
 * case, and writes messages to the NX listing window. The string overloads hold the patterns; the
 * Component overloads feed them DisplayName and the Part overloads feed them Leaf, so a component
 * and its part can classify differently if those names differ. _IsAssemblyHolder is true when any
 * of the seven tests passes.
 */
using NXOpen.Assemblies;
using System.Text.RegularExpressions;

using NXOpen;

namespace TalvaZa.Extensions
{
    public static class Extensions_Assembly
    {
        /// <summary>
        /// Open is called before every write, so a caller needs no separate setup step to see the
        /// message.
        /// </summary>
        public static void _Print(this Session session, string message)
        {
            session.ListingWindow.Open();
            session.ListingWindow.WriteLine(message);
        }

        public static bool _IsLsh(this string str)
        {
            // The suffix must end the name: "1234-010-lsh" matches, while "1234-010-lsh2" and
            // "1234-010-lsh.prt" do not. The named groups are never read; only whether the match
            // succeeds counts. A null string makes Regex.IsMatch throw.
            return Regex.IsMatch(str,
                @"^(?<customerNum>\d+)-(?<opNum>\d+)-lsh$",
                RegexOptions.IgnoreCase);
        }

        public static bool _IsUsh(this string str)
        {
            return Regex.IsMatch(str,
                @"^(?<customerNum>\d+)-(?<opNum>\d+)-ush$",
                RegexOptions.IgnoreCase);
        }

        public static bool _IsLsp(this string str)
        {
            // Unlike the lsh, ush, lwr, upr and 000 patterns, this one allows optional digits and
            // any text after the suffix, so "1234-010-lsp2_rev" still matches.
            return Regex.IsMatch(str,
                @"^(?<customerNum>\d+)-(?<opNum>\d+)-lsp(?<extraOpNum>\d+)?.*$",
                RegexOptions.IgnoreCase);
        }

        public static bool _IsUsp(this string str)
        {
            return Regex.IsMatch(str,
                @"^(?<customerNum>\d+)-(?<opNum>\d+)-usp(?<extraOpNum>\d+)?.*$",
                RegexOptions.IgnoreCase);
        }

        public static bool _IsLwr(this string str)
        {
            return Regex.IsMatch(str,
                @"^(?<customerNum>\d+)-(?<opNum>\d+)-lwr$",
                RegexOptions.IgnoreCase);
        }

        public static bool _IsUpr(this string str)
        {
            return Regex.IsMatch(str,
                @"^(?<customerNum>\d+)-(?<opNum>\d+)-upr$",
                RegexOptions.IgnoreCase);
        }

        public static bool _Is000(this string str)
        {
            return Regex.IsMatch(str,
                @"^(?<customerNum>\d+)-(?<opNum>\d+)-000$",
                RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// True when any of lsh, ush, lwr, upr, lsp, usp or 000 matches.
        /// </summary>
        public static bool _IsAssemblyHolder(this string str)
        {
            // Each test is independent, so the order only changes how many patterns run before the
            // first hit.
            return _IsLsh(str) ||
                   _IsUsh(str) ||
                   _IsLwr(str) ||
                   _IsUpr(str) ||
                   _IsLsp(str) ||
                   _IsUsp(str) ||
                   _Is000(str);
        }

        public static bool _IsLsh(this Component component) => _IsLsh(component.DisplayName);
        public static bool _IsUsh(this Component component) => _IsUsh(component.DisplayName);

        public static bool _IsLsp(this Component component) => _IsLsp(component.DisplayName);
        public static bool _IsUsp(this Component component) => _IsUsp(component.DisplayName);

        public static bool _IsLwr(this Component component) => _IsLwr(component.DisplayName);
        public static bool _IsUpr(this Component component) => _IsUpr(component.DisplayName);
        public static bool _Is000(this Component component) => _Is000(component.DisplayName);

        public static bool _IsAssemblyHolder(this Component component) =>
            _IsAssemblyHolder(component.DisplayName);

        /// <summary>
        /// Part overloads test Leaf rather than a display name.
        /// </summary>
        public static bool _IsLsh(this Part part) => _IsLsh(part.Leaf);
        public static bool _IsUsh(this Part part) => _IsUsh(part.Leaf);

        public static bool _IsLsp(this Part part) => _IsLsp(part.Leaf);
        public static bool _IsUsp(this Part part) => _IsUsp(part.Leaf);

        public static bool _IsLwr(this Part part) => _IsLwr(part.Leaf);
        public static bool _IsUpr(this Part part) => _IsUpr(part.Leaf);
        public static bool _Is000(this Part part) => _Is000(part.Leaf);
        public static bool _IsAssemblyHolder(this Part part) => _IsAssemblyHolder(part.Leaf);
    }
}
