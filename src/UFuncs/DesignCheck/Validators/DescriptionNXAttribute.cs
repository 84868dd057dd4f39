/*
 * For every occurrence of a part in the original display part's assembly, compares a string user
 * attribute on the component with the same attribute on its prototype part, ignoring case under
 * the current culture. The attribute title comes from a lookup keyed by the header on this class's
 * Titles attribute. Components that do not match are collected first. They are then reported
 * together as one failing result, with one node per component; otherwise a single passing result
 * is yielded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalvaZa.Extensions;
using TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces;
using TalvaZa.UFuncs.DesignCheck.UI;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Utilities;
using Snap;

namespace TalvaZa.UFuncs.DesignCheck.Validators
{
    [Titles("DESCRIPTION_TITLES", CheckType.PreCheck)]
    public class DescriptionNXAttribute: IValidator
    {
        public IEnumerable<DesignCheckResult> Validate(Part part)
        {
            // Single throws unless exactly one Titles attribute is found. Because Validate is an
            // iterator, this lookup and the null check below run only when the results are first
            // enumerated.
            string requiredAttributeTitle = Model.Ucf.SingleValue(this.GetType().GetCustomAttributes(typeof(TitlesAttribute), true).OfType<TitlesAttribute>().Single().UcfTitlesHeader);

            if (part == null) throw new ArgumentNullException("part");
            Tag[] partOccsTags;
            // Finds the occurrences of this part within the original display part's assembly.
            Globals.TheUFSession.Assem.AskOccsOfPart(Model.OriginalDisplayPart.Tag, part.Tag, out partOccsTags);


            List<Tuple<Component, IEnumerable<string>>> failedComponents = new List<Tuple<Component, IEnumerable<string>>>();
            foreach (var partOcc in partOccsTags)
            {
                var comp = (Component)NXObjectManager.Get(partOcc);
                Part prototype = comp._Prototype();
                string partDescription = prototype.GetUserAttributeAsString(requiredAttributeTitle, NXObject.AttributeType.String, -1);
                string compDescription = comp.GetUserAttributeAsString(requiredAttributeTitle, NXObject.AttributeType.String, -1);
                // For example, "Bracket" on the part and "BRACKET" on the component count as
                // equal, so that occurrence is skipped.
                if (String.Equals(partDescription,
                    compDescription, StringComparison.CurrentCultureIgnoreCase))
                {
                    continue;
                }
                failedComponents.Add(new Tuple<Component, IEnumerable<string>>(comp,
                    new [] {"Component attribute does not equal Part attribute"}));
            }


            // A part with no occurrences also ends up here and passes.
            if (failedComponents.Count == 0)
            {
                yield return new DesignCheckResult(true, part, this, new[]
                {
                    new ObjectNode("All part occurrences passed.")
                });
                yield break;
            }

            List<ObjectNode> errorObjectNodes = new List<ObjectNode>();
            foreach (var tuple in failedComponents)
            {
                // Each failing component becomes a node labelled with its display name, and its
                // reasons become child nodes.
                var linkedBodyNode = new ObjectNode(tuple.Item1.DisplayName);
                linkedBodyNode.AddRange(tuple.Item2.Select(s => new ObjectNode(s)));
                errorObjectNodes.Add(linkedBodyNode);
            }
            yield return new DesignCheckResult(false, part, this, errorObjectNodes);
        }

    }
}
