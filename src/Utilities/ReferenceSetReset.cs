using System.Collections.Generic;
using System.Linq;
using NXOpen.Assemblies;
using static TalvaZa.Extensions.Extensions_Component;

namespace TalvaZa.Utilities
{
    /// <summary>
    /// A class that resets the reference sets of a group of components to the same reference sets that they had when this object was created.
    /// Should be declared in a using statement.
    /// </summary>
    public class ReferenceSetReset : System.IDisposable
    {
        private readonly IDictionary<Component, string> _compStringDictionary;

        /// <summary>
        /// Only the public constructors use this, to create the dictionary before any components
        /// are captured.
        /// </summary>
        private ReferenceSetReset()
        {
            _compStringDictionary = new Dictionary<Component, string>();
        }

        /// <summary>
        /// Captures the reference sets of the provided components.
        /// </summary>
        /// <param name="components">The components.</param>
        public ReferenceSetReset(IEnumerable<Component> components) : this()
        {
            foreach (Component comp in components)
            {
                // A component listed twice keeps its first captured reference set, and Add would
                // otherwise throw on the duplicate key.
                if (_compStringDictionary.ContainsKey(comp)) continue;
                _compStringDictionary.Add(comp, comp.ReferenceSet);
            }
        }
        /// <summary>
        /// Captures the reference sets of the provided components.
        /// </summary>
        /// <param name="components">The components.</param>
        public ReferenceSetReset(params Component[] components) : this(components.AsEnumerable())
        {
        }
        /// <summary>
        /// Sets the reference sets of the provided components back to what they were when the object was created.
        /// </summary>
        public void Dispose()
        {
            // Every captured component is set back, including those whose reference set never
            // changed.
            foreach (Component comp in _compStringDictionary.Keys) comp._ReferenceSet(_compStringDictionary[comp]);
        }
    }
}
