using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TalvaZa.Utilities
{
    /// <summary>
    /// Reads a control file, whose values stand in sections between ":KEY:" and ":END_KEY:" lines.
    /// </summary>
    public class Ucf
    {
        private readonly string _path;

        public Ucf(string path) => _path = path;

        /// <summary>
        /// The lines of the section with this key.
        /// </summary>
        public IEnumerable<string> this[string key] => StaticRead(_path, $":{key}:", $":END_{key}:", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// The only line of the section with this key.
        /// </summary>
        public string SingleValue(string key) => this[key].Single();

        /// <summary>
        /// The lines between the first start line and the end line after it, as Validation.Input reads them.
        /// </summary>
        public static IEnumerable<string> StaticRead(string path, string start, string end, StringComparison stringComparison)
        {
            bool inSection = false;
            foreach (string line in File.ReadLines(path))
            {
                if (!inSection)
                    inSection = line.Equals(start, stringComparison);
                else if (line.Equals(end, stringComparison))
                    yield break;
                else
                    yield return line;
            }
        }
    }
}
