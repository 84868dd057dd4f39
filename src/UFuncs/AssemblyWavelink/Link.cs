using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.GeometricUtilities;
using TalvaZa.Extensions;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
    /// <summary>
    /// Picks target bodies and then tool components, links the tools' bodies into each target's
    /// part and, unless the type is Create, unites, subtracts or intersects them with the target.
    /// </summary>
    public abstract class Link
    {
        private readonly bool _blankTools;

        protected Link(bool blankTools) => _blankTools = blankTools;

        protected abstract string TargetPrompt { get; }

        protected abstract string ToolPrompt { get; }

        protected abstract Predicate<Body> TargetFilter { get; }

        protected abstract Predicate<Component> ToolFilter { get; }

        public IEnumerable<Body> SelectTargets() => Selection.TypeMulti(TargetFilter, Scope.AnyInAssembly, false, TargetPrompt);

        /// <summary>
        /// The components of the targets cannot be picked as tools.
        /// </summary>
        public IEnumerable<Component> SelectTools(IEnumerable<Body> targets)
        {
            var targetComponents = targets.Select(target => target.OwningComponent).ToArray();
            return Selection.TypeMulti<Component>(tool => ToolFilter(tool) && !targetComponents.Contains(tool), Scope.AnyInAssembly, false, ToolPrompt, Constants.ComponentMask);
        }

        public abstract bool Execute();

        /// <summary>
        /// With each target's component as the work component, links the solid bodies the tools
        /// show into its part on layer 99 and into the reference set the target shows, then makes
        /// the boolean; the display part is the work part again afterwards.
        /// </summary>
        protected virtual void Perform(BooleanOperation.BooleanType booleanType, IEnumerable<Body> targets, IEnumerable<Component> tools)
        {
            var toolComponents = tools.ToArray();
            var toolBodies = toolComponents.SelectMany(tool => tool._MemberSolidBodies()).ToArray();
            try
            {
                foreach (var target in targets)
                {
                    Globals._WorkComponent = target.OwningComponent;
                    var part = Globals._WorkPart;
                    var linkedBodies = toolBodies.SelectMany(body => body._CreateLinkedBody().GetBodies()).ToArray();
                    foreach (var linkedBody in linkedBodies)
                        linkedBody.Layer = 99;
                    part.GetAllReferenceSets().SingleOrDefault(set => set.Name == target.OwningComponent.ReferenceSet)?.AddObjectsToReferenceSet(linkedBodies);
                    var targetBody = (Body)target.Prototype;
                    if (booleanType == BooleanOperation.BooleanType.Unite)
                        Create.Unite(part, targetBody, linkedBodies);
                    else if (booleanType == BooleanOperation.BooleanType.Subtract)
                        Create.Subtract(part, targetBody, linkedBodies);
                    else if (booleanType == BooleanOperation.BooleanType.Intersect)
                        Create.Intersect(part, targetBody, linkedBodies);
                }
            }
            finally
            {
                Globals._WorkComponent = null;
            }
            if (_blankTools) BlankTools(toolComponents);
        }

        protected virtual void BlankTools(IEnumerable<Component> tools)
        {
            foreach (var tool in tools) tool.Blank();
        }
    }
}
