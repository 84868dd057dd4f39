/*
 * Validates a part's direct assembly children and yields exactly one result: a pass with a note
 * when there are none, otherwise the outcome of the LiftLugs reference-set rule.
 */
using TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces;
using NXOpen;
using System.Collections.Generic;
using System.Linq;

namespace TalvaZa.UFuncs.DesignCheck.Validators
{
    [Casting]
    public class CastingChildren : IValidator
    {
        public IEnumerable<DesignCheckResult> Validate(Part part)
        {
            // A missing assembly or root component falls back to an empty array, which then takes
            // the no-children pass.
            var children = part.ComponentAssembly?.RootComponent?.GetChildren()
                        ?? new NXOpen.Assemblies.Component[0];

            if (children.Length == 0)
            {
                yield return new DesignCheckResult(true, part, this, new UI.ObjectNode("Part did not have any children."));
                yield break;
            }

            //Every component found within the directory LiftLugs must use a reference set other than Empty or Entire Part
            bool state =  children.Where(child => child.Prototype is Part)
                                                 .Where(child => Snap.NX.Component.Wrap(child.Tag).Prototype.FullPath.Contains("LiftLugs"))
                                                 .All(child => child.ReferenceSet != "Empty" && child.ReferenceSet != "Entire Part");

            // Children whose prototype is not a Part are skipped; when no child matches the
            // filters, All returns true and the check passes.
            yield return new DesignCheckResult(state, part, this);
        }
    
    }
}
