/*
 * Recognises press assembly names of the form digits, "-Press-", digits, "-Assembly" and pulls out
 * the op number between them. Each overload reduces its input to a name string and ends in the one
 * regex test. File paths use the name without folder or extension, parts use Leaf, and components
 * use DisplayName. The op can be read as a bool with an out value, as a string or null, or as a
 * string that throws when the name is not a press.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using NXOpen;
using NXOpen.Assemblies;

namespace TalvaZa.Extensions
{
    public static class Extensions_Presses
    {
        /// <summary>
        /// The folder and extension are removed first, so "C:\\x\\1234-Press-010-Assembly.prt" is
        /// tested as "1234-Press-010-Assembly".
        /// </summary>
        public static bool _IsPressAssemblyFilePath(this string filePath, out string op) => _IsPressAssembly(Path.GetFileNameWithoutExtension(filePath), out op);
        public static bool _IsPressAssemblyFilePath(this string filePath) => filePath._IsPressAssemblyFilePath(out string _);

        public static bool _IsPressAssembly(this string fileLeaf, out string op)
        {
            // The match is case-sensitive and anchored at both ends, so "1234-press-010-Assembly"
            // or any name with a suffix fails.
            Match m = Regex.Match(fileLeaf, @"^(?<customerNum>\d+)-Press-(?<opNum>\d+)-Assembly$");
            if (!m.Success)
            {
                // Failed matches set op to an empty string, not null; the OrNull overloads turn
                // failure into null instead.
                op = string.Empty;
                return false;
            }
            // For "1234-Press-010-Assembly" the op is "010", with its leading zero kept, because
            // it is returned as text.
            op = m.Groups["opNum"].Value;
            return true;
        }
        public static bool _IsPressAssembly(this Part part, out string op) => part.Leaf._IsPressAssembly(out op);
        public static bool _IsPressAssembly(this Component component, out string op) => component.DisplayName._IsPressAssembly(out op);
        public static bool _IsPressAssembly(this string fileLeaf) => fileLeaf._IsPressAssembly(out string _);

        public static bool _IsPressAssembly(this Part part) => part.Leaf._IsPressAssembly();
        public static bool _IsPressAssembly(this Component component) => component.DisplayName._IsPressAssembly();

        public static string _AskPressOpOrNull(this string fileLeaf) => fileLeaf._IsPressAssembly(out string op) ? op : null;
        public static string _AskPressOpOrNull(this Component component) => component.DisplayName._AskPressOpOrNull();
        public static string _AskPressOpOrNull(this Part part) => part.Leaf._AskPressOpOrNull();

        /// <summary>
        /// Throws ArgumentException naming the leaf when the name is not a press.
        /// </summary>
        public static string _AskPressOp(this string fileLeaf) => fileLeaf._AskPressOpOrNull() ?? throw new ArgumentException($"Not a press \"{fileLeaf}\".", nameof(fileLeaf));
        public static string _AskPressOp(this Component component) => component.DisplayName._AskPressOp();
        public static string _AskPressOp(this Part part) => part.Leaf._AskPressOp();
    }
}
