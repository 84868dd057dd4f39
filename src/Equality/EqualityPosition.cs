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
        //!  Gives every position the same hash, so that positions equal within the tolerance share one.
        //! </summary>
        //! <param name = "obj">The position.</param>
        //! <returns>The one hash code of all positions.</returns>
        public override Int32 GetHashCode(Position obj)
        {
            // Rounding to the decimal places would put positions that are equal within the
            // tolerance, but on either side of a rounding boundary, in different hash buckets.
            return 0;
        }
        #endregion
    }
}
