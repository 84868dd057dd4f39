/*
 * Requires a single block feature named as the dynamic block in a part, and exposes that lookup,
 * wrapped as a Snap block, to other callers.
 */
using System;
using System.Linq;
using NXOpen;
using NXOpen.Features;
using Block = Snap.NX.Block;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public class RequireDynamicBlockAttribute : BaseAttribute
    {
        public RequireDynamicBlockAttribute(CheckType checkType = CheckType.PreCheck) : base(checkType)
        {
        }

        public override bool Check(Part part)
        {
            return AskDynamicBlock(part) != null;
        }

        public override string ErrorMessage => "A dynamic block is required.";

        public static Block AskDynamicBlock(Part part)
        {
            Feature block;
            try
            {
                // The name test is exact and case-sensitive. SingleOrDefault throws on a second
                // match, and that is reported with the part's leaf name, so Check throws instead
                // of returning false.
                block = part.Features
                    .OfType<NXOpen.Features.Block>()
                    .SingleOrDefault(c => c.Name == "DYNAMIC BLOCK");
            }
            catch (InvalidOperationException)
            {
                throw new Exception($"More than one Dynamic Block was found in part: {part.Leaf}.");
            }

            return block == null
                ? null
                : Block.Wrap(block.Tag);
        }
    }
}
