using System.Collections.Generic;
using NXOpen;

namespace TalvaZa.UFuncs.PiercedData
{
    /// <summary>
    /// The curves of a chain, in the order they were given.
    /// </summary>
    public partial class Polyline
    {
        private readonly Curve[] _curves;

        public Polyline(params Curve[] curves) => _curves = curves;

        public IEnumerator<Curve> GetEnumerator() => ((IEnumerable<Curve>)_curves).GetEnumerator();
    }
}
