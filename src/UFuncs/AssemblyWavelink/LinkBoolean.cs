/*
 * Runs one boolean between chosen target bodies and tool components. Execute picks the targets,
 * then tools chosen against those targets, and asks the user for one reference set the tools
 * share. It switches the tools to that set, calls Perform, and then puts back each tool's recorded
 * set. MergeStrings returns the reference-set names common to every component's prototype part.
 */
using TalvaZa.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using TalvaZa;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.GeometricUtilities;
using Component = NXOpen.Assemblies.Component;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
    /// <summary>
    ///     First Select Targets
    ///     Then Select Tools
    ///     Then Select the Reference Set for the Tools
    /// </summary>
    public class LinkBoolean : LinkNoAssemblies
    {
        public LinkBoolean(NXOpen.GeometricUtilities.BooleanOperation.BooleanType booleanType, bool blankTools) : base(blankTools)
        {
            this.BooleanType = booleanType;
        }

        public LinkBoolean(bool blankTools) : base(blankTools)
        {
        }

        protected override string TargetPrompt { get; } = "Select Boolean Targets";
        protected override string ToolPrompt { get; } = "Select Boolean Tools";

        /// <summary>
        /// Adds to the inherited target test: bodies owned by a fastener component are never
        /// offered as targets.
        /// </summary>
        protected override Predicate<Body> TargetFilter =>
            body => base.TargetFilter(body) && !body.OwningComponent._IsFastener();

        public NXOpen.GeometricUtilities.BooleanOperation.BooleanType BooleanType { get; }

        public bool Execute(NXOpen.GeometricUtilities.BooleanOperation.BooleanType booleanType)
        {
            try
            {
                Body[] targetBodies = this.SelectTargets().ToArray();
                Component[] toolComponents = this.SelectTools(targetBodies).ToArray();
                // Recorded before the dialog or any swap, so the finally block below can return
                // each tool to its own earlier set even when the tools had different sets.
                var originalReferenceSets = toolComponents
                    .Select(component => new { component, component.ReferenceSet })
                    .ToList();
                using var rsForm = new RefSetForm(toolComponents);
                // Only the Create operation keeps BODY as a choice; every other type drops it from
                // the form.
                if (booleanType != BooleanOperation.BooleanType.Create)
                {
                    rsForm.RemoveReferenceSet("BODY");
                }
                rsForm.ShowDialog();
                if (!rsForm.IsSelected)
                {
                    return false;
                }

                string refsetName = rsForm.SelectedReferenceSetName;
                rsForm.Dispose();

                // Every tool is switched to the one chosen name before Perform, so the boolean
                // works on that reference set's content.
                Globals._DisplayPart.ComponentAssembly.ReplaceReferenceSetInOwners(refsetName, toolComponents);
                try
                {
                    this.Perform(booleanType, targetBodies, toolComponents);
                }
                finally
                {
                    // The restore runs whether or not Perform throws.
                    foreach (var original in originalReferenceSets)
                    {
                        original.component.DirectOwner.ReplaceReferenceSet(original.component, original.ReferenceSet);
                    }
                }

                return true;
            }
            catch (Exception exc)
            {
                exc._PrintException();
                return false;
            }
        }

        public override bool Execute()
        {
            return this.Execute(this.BooleanType);
        }

        protected internal static IEnumerable<string> MergeStrings(IEnumerable<Snap.NX.Component> snapComponents)
        {
            Snap.NX.Component[] components = snapComponents.ToArray();
            // Intersect keeps only names found in both lists, so after the loop a name survives
            // only if every part has it; e.g. parts with {BODY, TAP} and {TAP, REAM} give {TAP}.
            // An empty input throws on components[0], and a single component returns its own
            // names.
            var referenceSetNames = components[0].Prototype.NXOpenPart.GetAllReferenceSets().Select(set => set.Name);
            for (int i = 1; i < components.Length; i++)
            {
                List<string> refSets = components[i].Prototype.NXOpenPart.GetAllReferenceSets()
                    .Select(set => set.Name).ToList();
                referenceSetNames = referenceSetNames.Intersect(refSets).ToList();
            }

            return referenceSetNames;
        }
    }
}
