/*
 * Extension helpers that let a part's tree node re-run its validator children, or make its part
 * the display part or the work part.
 */
using TalvaZa.UFuncs.DesignCheck.UI;
using Snap;
using Snap.NX;
using ValidatorNode = TalvaZa.UFuncs.DesignCheck.UI.ValidatorNode;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public static class Extensions
    {
        public static void ReRunAllChecks(this PartNode partNode)
        {
            // Children that are not validator nodes are skipped by the null-conditional call.
            foreach (var node in partNode.Nodes)
            {
                (node as ValidatorNode)?.ReRunCheck();
            }
        }

        public static void MakeDisplayedPart(this PartNode partNode)
        {
            Globals.DisplayPart = (Part) partNode.Object;
        }

        public static void MakeWorkPart(this PartNode partNode)
        {
            Globals.WorkPart = (Part)partNode.Object;
        }
    }
}
