/*
 * Scopes assembly-constraint work on a ComponentPositioner. The constructor clears its network,
 * makes the given arrangement primary and begins assembly constraints. Dispose deletes the
 * non-persistent constraints, clears the primary arrangement and ends assembly constraints.
 */
using TalvaZa.Extensions;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Positioning;
using System;

namespace TalvaZa.Utilities
{
    public class ComponentPositionerUser : IDisposable
    {
        readonly ComponentPositioner _componentPositioner;
        public ComponentPositionerUser(ComponentPositioner componentPositioner, Arrangement arrangement)
        {
            _componentPositioner = componentPositioner;
            _componentPositioner.ClearNetwork();
            _componentPositioner.PrimaryArrangement = arrangement;
            _componentPositioner.BeginAssemblyConstraints();
        }
        /// <summary>
        /// Takes the arrangement named "Arrangement 1" from the component assembly of the
        /// positioner's owning part.
        /// </summary>
        public ComponentPositionerUser(ComponentPositioner componentPositioner) : this
            (componentPositioner, componentPositioner._OwningPart().ComponentAssembly.Arrangements.FindObject("Arrangement 1"))
        { }
        public void Dispose()
        {
            _componentPositioner.DeleteNonPersistentConstraints();
            _componentPositioner.PrimaryArrangement = null;
            _componentPositioner.EndAssemblyConstraints();
        }
    }
}
