/*
 * Passes a part only when its full path matches none of the regular expressions stored under a
 * configured key, ignoring case.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public class IgnoreRegexAttribute : BaseAttribute
    {
        public string Header { get; }

        public IgnoreRegexAttribute(string header, CheckType checkType = CheckType.PreCheck) : base(checkType)
        {
            Header = header;
        }

        public override string ErrorMessage => "Object failed a regular expression.";

        public override bool Check(Part part)
        {
            var patterns = Model.Ucf[Header];
            // All stops at the first matching pattern, and an empty pattern list passes.
            return patterns.All(
                pattern => !Regex.IsMatch(part.FullPath, pattern, RegexOptions.IgnoreCase));
        }
    }
}
