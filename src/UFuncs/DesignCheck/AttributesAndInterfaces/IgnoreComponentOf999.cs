/*
 * Fails a part that has no occurrence in the original display assembly. It also fails a part that
 * sits under a component whose display name matches a block pattern read from configuration.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Snap.NX;
using Model = TalvaZa.Model;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public class IgnoreComponentOf999 : BaseAttribute
    {
        private readonly bool _ignore999;

        public IgnoreComponentOf999(bool ignore999 = false, CheckType checkType = CheckType.PreCheck)
            : base(checkType)
        {
            _ignore999 = ignore999;
        }

        public override bool Check(NXOpen.Part part)
        {
            Globals.TheUFSession.Assem.AskOccsOfPart(Model.OriginalDisplayPart.Tag, part.Tag, out var occs);
            // A part with no occurrences in the original display assembly fails at once.
            if (occs.Length == 0) return false;

            var parts = occs.Select(Snap.NX.Component.Wrap);

            var regex999 = new Regex(Model.Ucf.SingleValue("999_BLOCK_REGEX"));
            // With the flag set, the part's own leaf name is tested as well as its ancestors.
            if (_ignore999)
            {
                if (regex999.IsMatch(part.Leaf))
                    return false;
            }

            foreach (var p in parts)
            {
                // Any matching ancestor of any occurrence fails the part, however high up the tree
                // it sits.
                for (var curPart = p.Parent; curPart != null; curPart = curPart.Parent)
                {
                    if (regex999.IsMatch(curPart.NXOpenComponent.DisplayName)) return false;
                }
            }

            return true;
        }

        public override string ErrorMessage => "Parent component was a 999 block.";
    }
}
