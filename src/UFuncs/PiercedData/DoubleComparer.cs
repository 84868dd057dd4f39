using System;
using System.Collections.Generic;

namespace TalvaZa.UFuncs.PiercedData
{
    /// <summary>
    /// Treats two sizes as equal when they agree to DecimalPlaces, so slugs measured a hair apart
    /// fall in the same group. Equality and hash both use the rounded value, so they agree.
    /// </summary>
    public class DoubleComparer : IEqualityComparer<double>
    {
        public const int DecimalPlaces = 4;

        public bool Equals(double x, double y) => Math.Round(x, DecimalPlaces) == Math.Round(y, DecimalPlaces);

        public int GetHashCode(double obj) => Math.Round(obj, DecimalPlaces).GetHashCode();
    }
}
