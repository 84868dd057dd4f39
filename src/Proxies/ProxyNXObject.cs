/*
 * Base proxy that exposes an NXObject's name, tag, owning part, owning component, occurrence flag
 * and prototype; the members are virtual so derived proxies can override them.
 */
using NXOpen;
using NXOpen.Assemblies;

namespace TalvaZa.Proxies
{
    public class ProxyNXObject
    {
        private readonly NXObject _nxObject;

        public ProxyNXObject(NXObject nxObject) => _nxObject = nxObject;

        public virtual string Name => _nxObject.Name;

        public Tag Tag => _nxObject.Tag;

        /// <summary>
        /// The explicit cast throws InvalidCastException when the owning part is not a Part.
        /// </summary>
        public virtual Part OwningPart => (Part)_nxObject.OwningPart;

        public virtual Component OwningComponent => _nxObject.OwningComponent;

        public virtual bool IsOccurrence => _nxObject.IsOccurrence;

        public virtual INXObject Prototype => _nxObject.Prototype;
    }
}
