using System;
using System.Linq;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    /// <summary>
    /// An attribute used to indicate whether or not an object has one or more attributes that have a title
    /// corresponding to one contained in a specified UCF key AND a value corresponding to one contained in a specified UCF key.
    /// </summary>
    public class ValuesAttribute : BaseAttAttribute
    {
        readonly string _ucfTitlesHeader;
        readonly string _ucfValuesHeader;
        readonly AttributeCheckType _attributeCheckType;

        public ValuesAttribute(string ucfTitlesHeader, string ucfValuesHeader, AttributeCheckType attributeCheckType = AttributeCheckType.Contain, CheckType checkType = CheckType.PreCheck)
            : base(checkType)
        {
            _ucfTitlesHeader = ucfTitlesHeader ?? throw new ArgumentNullException(nameof(ucfTitlesHeader));
            _ucfValuesHeader = ucfValuesHeader ?? throw new ArgumentNullException(nameof(ucfValuesHeader));
            _attributeCheckType = attributeCheckType;
        }

        public override string ErrorMessage => "Object did not have the correct title/value combination for an attribute.";

        /// <summary>
        /// Passes when an attribute with a configured title has a value equal to (Match) or
        /// containing (Contain) a configured value, ignoring case. Title "MATERIAL" with value
        /// "Cast Iron" passes Contain for "iron" but fails Match. Empty title or value lists fail.
        /// </summary>
        public override bool Check(Part part)
        {
            if (part == null) throw new ArgumentNullException(nameof(part));
            
            var titles = Model.Ucf[_ucfTitlesHeader].ToArray();
            var values = Model.Ucf[_ucfValuesHeader].ToArray();

            // The count may exceed the attribute count, since one attribute appears once per value
            // it satisfies; only non-zero matters.
            var titleValues = AskTitlesValuesAttributes(part, titles, values, _attributeCheckType).ToArray();
            return titleValues.Length != 0;
        }
    }
}
