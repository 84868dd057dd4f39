/*
 * Subtracts tool components from target bodies, with tools limited to non-holder components whose
 * prototype has a sub tool reference set. Execute materializes the targets, then the tools chosen
 * with those targets, and switches the tools to the sub tool reference set. It then runs the
 * subtract, and returns the tools to "BODY" once that switch has succeeded.
 */
using TalvaZa.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.GeometricUtilities;
using Snap;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
    public class LinkSubTool : LinkNoAssemblies
    {
        protected override string TargetPrompt => "Select Sub Tool Targets";
        protected override string ToolPrompt => "Select Sub Tool Tools";

        public LinkSubTool(bool blankTools) : base(blankTools)
        {
        }

        protected override Predicate<NXOpen.Body> TargetFilter => body => body != null && body.IsOccurrence &&
                                                                          body.OwningComponent != null && IsNotAssemblyHolder(body.OwningComponent);

        protected override Predicate<NXOpen.Assemblies.Component> ToolFilter => component => IsNotAssemblyHolder(component) && HasSubToolRefset(component);

        protected static bool HasSubToolRefset(NXOpen.Assemblies.Component component)
        {
            // The match is exact and case-sensitive against the four spellings in SubToolNames,
            // and it is checked on the prototype part rather than on the occurrence.
            return Extensions_Component._Prototype(component).GetAllReferenceSets().Any(referenceSet => SubToolNames.Contains(referenceSet.Name));
        }
        public static IEnumerable<string> SubToolNames => new []{"SUBTOOL", "SUB_TOOL", "SUB TOOL", "SUB-TOOL"};

        public void ReplaceInitialSubtoolRefset(IEnumerable<NXOpen.Assemblies.Component> components)
        {
            if (components == null) throw new ArgumentNullException(nameof(components));
            var nxComponents = components.ToArray();
            // One owner replacement per spelling, in list order; the array built above keeps the
            // input from being enumerated again for each spelling.
            SubToolNames.ToList().ForEach(name => Globals._WorkPart.ComponentAssembly.ReplaceReferenceSetInOwners(name, nxComponents));
        }

		public override bool Execute()
		{
			try
			{
				var targets = SelectTargets().ToArray();
				var tools = SelectTools(targets).ToArray();
				ReplaceInitialSubtoolRefset(tools);
				try
				{
					Perform(BooleanOperation.BooleanType.Subtract, targets, tools);
				}
				finally
				{
					// The tools go back to "BODY" whether or not the subtract succeeds.
					Globals._WorkPart.ComponentAssembly.ReplaceReferenceSetInOwners("BODY", tools);
				}
				// Only reached when the subtract and the restore to "BODY" both finish without
				// throwing.
				return true;
			}
			catch (Exception ex)
			{
				ex._PrintException();
			}

			return false;
		}
    }
}
