/*
 * Passes a part when an attribute whose title is listed under one configuration key has a value
 * that matches a regular expression listed under another key, ignoring case.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public class TitleRegexAttribute : BaseAttribute
    {
        public string TitleHeader { get; }
        public string ValueHeader { get; }

        public TitleRegexAttribute(string titleHeader, string valueHeader, CheckType checkType = CheckType.PreCheck) :
            base(checkType)
        {
            TitleHeader = titleHeader;
            ValueHeader = valueHeader;
        }

        public override bool Check(Part part)
        {
            var titlesPatterns = Model.Ucf[TitleHeader];
            var valuesPatterns = Model.Ucf[ValueHeader];

            // Any stops at the first matching attribute and pattern pair. The check gives false
            // when no attribute has a listed title or when no patterns are configured.
            return (from c in BaseAttAttribute.AskTitleAttributes(part, titlesPatterns)
                        .SelectMany(att => valuesPatterns, (att, pattern) => new {att, pattern})
                    where Regex.IsMatch(c.att.StringValue, c.pattern, RegexOptions.IgnoreCase)
                    select c.att).Any();
        }

        public override string ErrorMessage => "Object failed a regular expression.";
    }
}
