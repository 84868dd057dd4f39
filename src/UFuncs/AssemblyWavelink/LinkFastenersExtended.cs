/*
 * Cuts fastener features into target bodies. Execute takes the selected targets and tools and maps
 * the pressed button to screw and dowel reference-set names and to fastener name fragments, which
 * it stores in ValidFastenerType. It then swaps the matching fastener children of the tools to the
 * chosen sets, subtracts those children from the targets, and sets the fasteners found afterwards
 * to BODY. GetValidFastenerChildren reads ValidFastenerType, so the property must be set before
 * that method or Perform runs; Execute sets it right after mapping the button.
 */
using TalvaZa.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using TalvaZa;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.GeometricUtilities;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
    public class LinkFastenersExtended : LinkNoAssemblies
    {
        public LinkFastenersExtended(ButtonsFasteners buttonFastener, bool blankTools) : base(blankTools)
        {
            this.ButtonsFastener = buttonFastener;
        }

        protected override string TargetPrompt { get; } = "Select FastenerBlock Targets";
        protected override string ToolPrompt { get; } = "Select FastenerBlock Tools";
        public ButtonsFasteners ButtonsFastener { get; }

        /// <summary>
        /// Holds substrings matched against child display names; it stays null until Execute fills
        /// it, and Any on a null source throws.
        /// </summary>
        protected IEnumerable<string> ValidFastenerType { get; set; }

        /// <summary>
        /// Besides the inherited test, drops bodies whose owning component is a layout or an
        /// extended fastener.
        /// </summary>
        protected override Predicate<Body> TargetFilter => body => base.TargetFilter(body) &&
                                                                   !PredicateMethods.IsLayout(body.OwningComponent) &&
                                                                   !body.OwningComponent._IsExtendedFastener();

        protected override Predicate<Component> ToolFilter => x => !PredicateMethods.IsLayout(x) &&
                                                                    !x._IsAssemblyHolder() &&
                                                                    !x._IsExtendedFastener();

        /// <summary>
        /// Pairs each component with each of its children so that the last filter can test the
        /// child against its own parent's current reference set. The query is lazy: every
        /// enumeration rereads layers, load state, suppression and reference sets, so its result
        /// depends on when it is enumerated.
        /// </summary>
        public IEnumerable<Component> GetValidFastenerChildren(params Component[] components)
        {
            return from component in components
                from child in component.GetChildren()
                select new
                {
                    component,
                    child
                }
                into c
                //match back to the original occ with DirectOwner.
                where c.child.DirectOwner.MapComponentFromParent(c.child).Layer == 99
                where c.child._Loaded()
                where !c.child.IsSuppressed
                where ValidFastenerType.Any(s => c.child.DisplayName.Contains(s))
                where Methods.IsInReferenceSet(c.component.ReferenceSet, c.child)
                select c.child;
        }

        public void ReplaceFastenersPreRefset(string screwRefset, string dowelRefset, params Component[] toolComponents)
        {
            // Materialised once so both replacements act on components found before any reference
            // set changes: the dowels ("dwl") take the dowel set and the rest the screw set.
            Component[] screws = this.GetValidFastenerChildren(toolComponents).ToArray();
            if (!String.IsNullOrEmpty(screwRefset))
            {
                // With ClrHole, the non-dwl children (shcs, lhcs, jck) get CLR_HOLE. Under Ream
                // the screw name is null, so this branch is skipped and only the dowels change.
                Globals._DisplayPart.ComponentAssembly.ReplaceReferenceSetInOwners(screwRefset, screws.Where(screw => !screw.DisplayName.Contains("dwl")).ToArray()); //not BODY
            }
            if (!String.IsNullOrEmpty(dowelRefset))
            {
                Globals._DisplayPart.ComponentAssembly.ReplaceReferenceSetInOwners(dowelRefset, screws.Where(dowel => dowel.DisplayName.Contains("dwl")).ToArray()); //not BODY
            }
        }

        public override bool Execute()
        {
            return this.Execute(this.ButtonsFastener);
        }

        public bool Execute(ButtonsFasteners buttonFastener)
        {
            try
            {
                Body[] targetBodies = this.SelectTargets().ToArray();
                Component[] toolComponents = this.SelectTools(targetBodies).ToArray();
                string screwRefset, dowelRefset;
                ButtonFastenerPressed(buttonFastener, out screwRefset, out dowelRefset);
                var fastenerTypes = GetValidFastenerTypes(buttonFastener);
                this.ValidFastenerType = fastenerTypes;
                //Swaps Refsets for all the pre-found Components Before the Boolean
                this.ReplaceFastenersPreRefset(
                                               screwRefset, dowelRefset,
                                               toolComponents
                                              );
                // Perform receives Subtract here, and the override below subtracts whatever type
                // it is given.
                this.Perform(BooleanOperation.BooleanType.Subtract, targetBodies, toolComponents);
                Component[] screws = this.GetValidFastenerChildren(toolComponents).ToArray();
                //Swaps Refsets for all the new Children Screws after the Boolean.
                Globals._DisplayPart.ComponentAssembly.ReplaceReferenceSetInOwners("BODY", screws);

                return true;
            }
            catch (Exception exc)
            {
                exc._PrintException();
                return false;
            }
        }

        /// <summary>
        /// Ignores the booleanType argument and always subtracts. The targets are copied to an
        /// array once and reused for every tool. Each tool's qualifying children are subtracted
        /// from all targets in a separate base call, so a tool with no qualifying children passes
        /// an empty sequence.
        /// </summary>
        protected override void Perform(BooleanOperation.BooleanType booleanType,
            IEnumerable<Body> targetBodies, IEnumerable<Component> toolComponents)
        {
            Body[] bodies = targetBodies.ToArray();
            foreach (Component toolComponent in toolComponents)
            {
                IEnumerable<Component> validFasteners = this.GetValidFastenerChildren(toolComponent);
                base.Perform(BooleanOperation.BooleanType.Subtract, bodies, validFasteners);
            }
        }

        public static void ButtonFastenerPressed(ButtonsFasteners buttonPressed, out string screwRefset,
            out string dowelRefset)
        {
            // Both outputs start as null, so a one-sided button leaves the other name null, and
            // ReplaceFastenersPreRefset treats null as no change.
            screwRefset = null;
            dowelRefset = null;
            switch (buttonPressed)
            {
                case ButtonsFasteners.ShortTapReam:
                    screwRefset = "SHORT-TAP";
                    dowelRefset = "REAM_SHORT";
                    break;
                case ButtonsFasteners.TapReam:
                    screwRefset = "TAP";
                    dowelRefset = "REAM";
                    break;
                case ButtonsFasteners.Tap:
                    screwRefset = "TAP";
                    break;
                case ButtonsFasteners.Ream:
                    dowelRefset = "REAM";
                    break;
                case ButtonsFasteners.ShortTap:
                    screwRefset = "SHORT-TAP";
                    break;
                case ButtonsFasteners.ShortReam:
                    dowelRefset = "REAM_SHORT";
                    break;
                case ButtonsFasteners.ClrHole:
                    screwRefset = "CLR_HOLE";
                    dowelRefset = "CLR_HOLE";
                    break;
                case ButtonsFasteners.Cbore:
                    screwRefset = "CBORE";
                    dowelRefset = "CBORE";
                    break;
                default:
                    // Reached only by values outside the declared members, such as an integer cast
                    // to the enum.
                    throw new ArgumentOutOfRangeException("buttonPressed", buttonPressed, null);
            }
        }

        /// <summary>
        /// The arrays are name fragments for GetValidFastenerChildren. A list contains dwl exactly
        /// when ButtonFastenerPressed gives a dowel set for the same button, and jck appears only
        /// under ClrHole.
        /// </summary>
        public static IEnumerable<string> GetValidFastenerTypes(ButtonsFasteners buttonsFastener)
        {
            switch (buttonsFastener)
            {
                case ButtonsFasteners.ShortTapReam:
                    return new string[] {"shcs", "dwl", "lhcs", "bhcs", "fhcs"};
                case ButtonsFasteners.TapReam:
                    return new string[] {"shcs", "dwl", "lhcs", "sss", "bhcs", "fhcs"};
                case ButtonsFasteners.Tap:
                    return new string[] {"shcs", "lhcs", "sss", "fhcs"};
                case ButtonsFasteners.Ream:
                    return new string[] {"dwl"};
                case ButtonsFasteners.ShortTap:
                    return new string[] {"shcs", "lhcs", "bhcs", "fhcs"};
                case ButtonsFasteners.ShortReam:
                    return new string[] {"dwl"};
                case ButtonsFasteners.ClrHole:
                    return new string[] {"shcs", "dwl", "lhcs", "jck"};
                case ButtonsFasteners.Cbore:
                    return new string[] {"shcs", "dwl", "lhcs", "sss", "bhcs", "fhcs"};
                default:
                    throw new ArgumentOutOfRangeException("buttonsFastener", buttonsFastener, null);
            }
        }

        protected override void BlankTools(IEnumerable<Component> tools)
        {
            // Blanks each tool's owning component, not the tool itself, so a parent holding
            // several tools is blanked once per tool.
            foreach (Component tool in tools) tool.OwningComponent.Blank();
        }

        public enum ButtonsFasteners
        {
            ShortTapReam,
            TapReam,
            Tap,
            Ream,
            ShortTap,
            ShortReam,
            ClrHole,
            Cbore
        }
    }
}
