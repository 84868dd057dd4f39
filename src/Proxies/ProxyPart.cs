/*
 * Wraps a Part, exposing its root component, bodies, curves, leaf name and full path, and hiding
 * the inherited object members from debugger views.
 */
using System.Diagnostics;
using NXOpen;
using NXOpen.Assemblies;

namespace TalvaZa.Proxies
{
    public class ProxyPart : ProxyNXObject
    {
        private readonly Part _part;

        public ProxyPart(Part part) : base(part) => _part = part;

        /// <summary>
        /// These overrides only return the base value; the attribute keeps them out of debugger
        /// variable windows, so the part-specific members stand out.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override string Name => base.Name;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override bool IsOccurrence => base.IsOccurrence;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override Component OwningComponent => base.OwningComponent;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override Part OwningPart => base.OwningPart;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public override INXObject Prototype => base.Prototype;

        public Component RootComponent => _part.ComponentAssembly.RootComponent;

        /// <summary>
        /// ToArray builds a new array on each read, so the array reflects the bodies at that
        /// moment.
        /// </summary>
        public Body[] Bodies => _part.Bodies.ToArray();

        public Curve[] Curves => _part.Curves.ToArray();

        public string Leaf => _part.Leaf;

        public string FullPath => _part.FullPath;
    }
}
