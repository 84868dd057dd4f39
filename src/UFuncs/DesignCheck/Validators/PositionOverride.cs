/*
 * Looks up every occurrence of the given part in the original display part's assembly and flags
 * each unsuppressed component whose position override type is At. With no flagged components it
 * yields one passing result carrying a message node. Otherwise it yields one failing result that
 * lists each flagged component by name, with its message as a child node.
 */
using TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces;
using TalvaZa.UFuncs.DesignCheck.UI;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Utilities;
using Snap;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalvaZa.UFuncs.DesignCheck.Validators
{
    [RegexDetail]
    public class PositionOverride : IValidator
    {
        public IEnumerable<DesignCheckResult> Validate(Part part)
        {
            // Since this is an iterator, the exception is raised only when enumeration starts, not
            // when Validate is called.
            if (part == null)
                throw new ArgumentNullException(nameof(part));

            // Occurrences are looked up in the original display part's assembly, not under the given
            // part.
            Globals.TheUFSession.Assem.AskOccsOfPart(Model.OriginalDisplayPart.Tag, part.Tag, out Tag[] partOccsTags);

            IList<Tuple<Component, IEnumerable<string>>> failedComponents = new List<Tuple<Component, IEnumerable<string>>>();

            foreach (Tag partOcc in partOccsTags)
            {
                var comp = (Component)NXObjectManager.Get(partOcc);

                if (comp.IsSuppressed)
                    continue;

                // Only the At override type counts as a failure; every other type passes.
                if (comp.GetPositionOverrideType() != PositionOverrideType.At)
                    continue;

                failedComponents.Add(new Tuple<Component, IEnumerable<string>>(comp, new string[] { $"Position Override is set too {comp.GetPositionOverrideType()}" }));
            }

            if (failedComponents.Count == 0)
            {
                yield return new DesignCheckResult(true, part, this, new ObjectNode("All part occurrences passed."));
                // Ends the sequence here so that only the passing result is produced.
                yield break;
            }

            List<ObjectNode> errorObjectNodes = new List<ObjectNode>();

            foreach (var tuple in failedComponents)
            {
                ObjectNode<Component> linkedBodyNode = new ObjectNode<Component>(tuple.Item1, tuple.Item1.Name);
                linkedBodyNode.AddRange(tuple.Item2.Select(s => new ObjectNode(s)));
                errorObjectNodes.Add(linkedBodyNode);
            }

            // All flagged components are combined into a single failing result for the checked
            // part instead of one result per component.
            yield return new DesignCheckResult(false, part, this, errorObjectNodes);
        }
    }
}
