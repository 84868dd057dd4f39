/*
 * Tests, inspects and changes Windows path strings. Paths use backslashes, and a rooted path is
 * recognised by a drive letter. The checks range from a plain drive-letter test to .NET
 * rooted-path and invalid-character tests. _CreateDirectoryWithDialog uses those checks, then asks
 * the user through a WinForms message box before replacing an existing directory.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace TalvaZa.Extensions
{
    public static class Extensions_string_path
    {
        /// <summary>
        /// These bounds are stored as int so the char comparisons below only accept the ASCII
        /// letters a-z and A-Z.
        /// </summary>
        private const int lowerA = 'a';
        private const int lowerZ = 'z';
        private const int upperA = 'A';
        private const int upperZ = 'Z';

        public static bool _IsRootedPath(this string path)
        {
            switch (path)
            {
                case null: throw new ArgumentNullException(nameof(path));
                case "": return false;
            }
            if(path.Length == 1) return false;
            if (path[1] != ':') return false;
            // Only a letter followed by a colon counts, so "C:" and "c:\\x" pass.
            // "\\\\server\\share" and "/x" fail.
            return (path[0] >= lowerA && path[0] <= lowerZ || path[0] >= upperA && path[0] <= upperZ);
        }

        public static string _PathName(this string path)
        {
            switch (path)
            {
                case null: throw new ArgumentNullException(nameof(path));
                case "": return "";
            }
            int lastSlash = path.LastIndexOf('\\');
            // With no backslash, lastSlash is -1 and the whole string is returned. "C:\\a\\"
            // returns "".
            return path.Substring(lastSlash + 1);
        }

        
        
        public static bool _IsValidDirectory(this string directory)
        {
            // Path.IsPathRooted also accepts "\\dir" without a drive, unlike _IsRootedPath above.
            if (!Path.IsPathRooted(directory)) return false;
            foreach (char c in Path.GetInvalidPathChars())
                if (directory.Contains($"{c}")) return false;
            return true;
        }
        public static bool _IsValidFile(this string file)
        {
            if (!Path.IsPathRooted(file)) return false;
            // Only the file-name part is checked against invalid file-name characters. The folder
            // part is only required to be rooted.
            foreach (char c in Path.GetInvalidFileNameChars())
                if (Path.GetFileName(file).Contains($"{c}")) return false;
            return true;
        }
        public static bool _IsNullEmptyOrWhitespace(this string str) => string.IsNullOrWhiteSpace(str);
        public static bool _ExistsAsFile (this string file) => File.Exists(file);
        public static bool _ExistsAsDirectory(this string directory) => Directory.Exists(directory);
        /// <summary>
        /// Directory.Delete without the recursive flag throws if the directory is not empty.
        /// </summary>
        public static void _DeleteDirectory(this string directory) => Directory.Delete(directory);
        public static void _DeleteFile(this string file) => File.Delete(file);

        public static bool _CreateDirectoryWithDialog(this string directory)
        {
            if (!_IsValidDirectory(directory))
                throw new ArgumentException($"Path \"{directory}\" is not a valid directory.", nameof(directory));
            // An existing directory prompts a Yes/No box. Yes deletes it with its contents and
            // recreates it, and No returns false without changes.
            if (_ExistsAsDirectory(directory))
            {
                switch (MessageBox.Show($"Directory \"{directory}\" already exists, would you like to overwrite it?",
                    @"Warning", MessageBoxButtons.YesNo))
                {
                    case DialogResult.Yes:
                        // The existing directory is deleted, with its contents, before being
                        // recreated below.
                        Directory.Delete(directory, true);
                        break;
                    case DialogResult.No:
                        return false;
                    default:
                        // A Yes/No box returns only Yes or No, so this branch is not expected to
                        // run.
                        throw new ArgumentOutOfRangeException();
                }
            }

            Directory.CreateDirectory(directory);
            return true;
        }
        public static string _ParentDirectoryOfFile(this string file)
        {
            // The ArgumentException names the file but has no parameter name.
            if(!_IsValidFile(file)) throw new ArgumentException($"String \"{file}\" is not a valid file.");
            return Path.GetDirectoryName(file);
        }
        public static string _Directory(this string path) => Path.GetDirectoryName(path);
        /// <summary>
        /// The name is returned without folder or extension, so "C:\\a\\b.prt" gives "b".
        /// </summary>
        public static string _FileLeaf(this string filePath) => Path.GetFileNameWithoutExtension(filePath);
    }
}
