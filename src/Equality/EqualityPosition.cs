using Snap;
using System;
using System.Collections.Generic;
using Double = System.Double;
using Int32 = System.Int32;

namespace TalvaZa.Equality
{
    //! <summary>
    //! This comparer works, considering factors responsible for two Snap.Position objects appear different in their HashValues due to minor differences in their calculations
    //! and keep overcomes that issue
    //! <seealso cref = "EqualityPos" /></summary>
    public class EqualityPosition : EqualityComparer<Position>
    {
        #region Public_Consts

        public const Double DefaultTolerance = 0.01;
        public const Int32 DefaultDecimalPlaces = 3;
        #endregion
        #region Fields (2)

        //! <summary>
        //!  Tolerance in positions
        //! </summary>
        private readonly Double _tolerance;
        //! <summary>
        //! decimal places
        //! </summary>
        private readonly Int32 _decimalPlaces;
        #endregion


        public EqualityPosition(Double tolerance, Int32 decimalPlaces)
        {
            _decimalPlaces = decimalPlaces;
            _tolerance = tolerance;
        }

        public EqualityPosition(Double tolerance) : this(tolerance, DefaultDecimalPlaces) { }
        public EqualityPosition(Int32 decimalPlaces) : this(DefaultTolerance, decimalPlaces) { }
        public EqualityPosition() : this(DefaultTolerance, DefaultDecimalPlaces) { }


        #region Methods (2)

        // Public Methods (2) 

        //! <summary>
        //!  Compares two positions coordinate by coordinate within the tolerance.
        //! </summary>
        //! <param name = "x">The first position.</param>
        //! <param name = "y">The second position.</param>
        //! <returns>true if every coordinate differs by at most the tolerance.</returns>
        public override Boolean Equals(Position x, Position y)
        {
            // Each coordinate is compared on its own against _tolerance, so the shape is a box,
            // not a sphere. Example: with 0.01, (0,0,0) and (0.01,0.01,0.01) are equal.
            if (Math.Abs(x.X - y.X) > _tolerance) return false;
            if (Math.Abs(x.Y - y.Y) > _tolerance) return false;
            return (Math.Abs(x.Z - y.Z) <= _tolerance);
        }

        //! <summary>
        //!  Hashes a position after rounding its coordinates to the decimal places.
        //! </summary>
        //! <param name = "obj">The position.</param>
        //! <returns>The hash code of the rounded position.</returns>
        public override Int32 GetHashCode(Position obj)
        {
            // Uses 3 decimal places by default while the tolerance is 0.01, so positions that are
            // equal can still land in different hash buckets.
            var x = Math.Round(obj.X, _decimalPlaces);
            var y = Math.Round(obj.Y, _decimalPlaces);
            var z = Math.Round(obj.Z, _decimalPlaces);
            var p = new Position(x, y, z);
            return p.GetHashCode();
        }
        #endregion
    }
}
