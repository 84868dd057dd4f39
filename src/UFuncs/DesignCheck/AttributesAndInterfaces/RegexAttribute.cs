/*
 * Passes a part when its full path matches at least one regular expression stored under a
 * configured key, ignoring case.
 */
using System;
using System.Text.RegularExpressions;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public class RegexAttribute : BaseAttribute
    {
        public string Header { get; }

        public RegexAttribute(string header, CheckType checkType = CheckType.PreCheck) : base(checkType)
        {
            Header = header;
        }

        public override string ErrorMessage => "Object failed a regular expression.";

        public override bool Check(Part part)
        {
            var patterns = Model.Ucf[Header];
            // Returns on the first match, and an empty pattern list falls through to false.
            foreach (var pattern in patterns)
            {
                if (Regex.IsMatch(part.FullPath, pattern, RegexOptions.IgnoreCase))
                    return true;
            }

            return false;
        }
    }
}
