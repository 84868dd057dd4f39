/*
 * Wraps an assembly component so that its reference set, orientation, origin, parent, suppression
 * and load state read as plain properties, in addition to the display and object properties the
 * base proxies supply.
 */
using TalvaZa.Extensions;
using TalvaZa.Utilities;
using NXOpen.Assemblies;
using Snap;

namespace TalvaZa.Proxies
{
    public class ProxyComponent : ProxyDisplayableObject
    {
        private readonly Component _component;

        public ProxyComponent(Component component) : base(component) => _component = component;

        public string ReferenceSet => _component.ReferenceSet;

        public Orientation Orientation => _component._Orientation();

        public Position Origin => _component._Origin();

        /// <summary>
        /// A component counts as loaded only when its prototype resolves to an NXOpen.Part;
        /// otherwise this is false.
        /// </summary>
        public bool IsLoaded => _component.Prototype is NXOpen.Part;

        public Component Parent => _component.Parent;

        public bool IsSuppressed => _component.IsSuppressed;
    }
}
