using System;
using System.Linq;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    /// <summary>
    /// An attribute used to indicate whether or not object has one or more attributes that have a title
    /// corresponding to one contained in a specified UCF key.
    /// </summary>
    public class TitlesAttribute : BaseAttAttribute
    {
        public string UcfTitlesHeader { get; }

        public TitlesAttribute(string ucfTitlesHeader, CheckType checkType = CheckType.PreCheck) : base(checkType)
        {
            // A null header is rejected when the attribute is constructed, not when a part is
            // checked.
            UcfTitlesHeader = ucfTitlesHeader ?? throw new ArgumentNullException(nameof(ucfTitlesHeader));
        }

        /// <summary>
        /// Values are not inspected. ToArray forces the lazy query, so its null checks and Ucf
        /// lookup run here.
        /// </summary>
        public override bool Check(Part part)
        {
            if (part == null) throw new ArgumentNullException(nameof(part));
            //a part must have at least one attribute that matches a title in the UCF
            return AskTitleAttributes(part, Model.Ucf[UcfTitlesHeader]).ToArray().Length != 0;
        }

        public override string ErrorMessage => "Object did not have the correct title for an attribute.";
    }
}
