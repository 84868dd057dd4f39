/*
 * Fails a part when any attribute whose title is listed under one key has a value matching a
 * regular expression listed under another key.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public class TitleIgnoreRegexAttribute : BaseAttribute
    {
        public string TitleHeader { get; }
        public string ValueHeader { get; }

        public override string ErrorMessage => "Object failed a regular expression.";

        public TitleIgnoreRegexAttribute(string titleHeader, string valueHeader,
            CheckType checkType = CheckType.PreCheck) : base(checkType)
        {
            TitleHeader = titleHeader;
            ValueHeader = valueHeader;
        }

        public override bool Check(Part part)
        {
            var titlesPatterns = Model.Ucf[TitleHeader];
            var valuesPatterns = Model.Ucf[ValueHeader];

            // Each attribute with a matching title is paired with every value pattern, ignoring
            // case. The part passes when no pair matches, which includes having no attribute with
            // a listed title or having no patterns configured.
            return !(from c in BaseAttAttribute.AskTitleAttributes(part, titlesPatterns)
                        .SelectMany(att => valuesPatterns, (att, pattern) => new {att, pattern})
                    where Regex.IsMatch(c.att.StringValue, c.pattern, RegexOptions.IgnoreCase)
                    select c.att).Any();
        }
    }
}
