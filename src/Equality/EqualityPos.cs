using NXOpen;
using Snap;
using System;
using System.Linq;
using System.Collections.Generic;


using Double = System.Double;

namespace TalvaZa.Equality
{
    //! <summary>
    //! This comparer works, keeping two Snap.Position objects whose differences are within the specific Tolerance same in the HashSet.
    //! Because of the deafult nature of NX, no two object positions are same even if minute changes can happen during their generations. so,
    //! we need to consider a Tolerance factor while comparing their positions
    //! <seealso cref = "EqualityPosition" />
    public class EqualityPos :
        IEqualityComparer<Position>,
        IEqualityComparer<Point3d>,
        IEqualityComparer<Vector>,
        IEqualityComparer<Vector3d>,
        IEqualityComparer<double[]>,
        IEqualityComparer<Orientation>,
        IEqualityComparer<Matrix3x3>,
        IEqualityComparer<NXMatrix>,
        IEqualityComparer<Snap.NX.Point>,
        IEqualityComparer<NXOpen.Point>
    {
        #region Private_Consts
        /// <summary>
        /// Absolute tolerance per coordinate, fixed for every comparer instance and independent of
        /// DecimalPlaces.
        /// </summary>
        private const double Tolerance = 0.01;
        #endregion

        #region Public_Properties
        public int DecimalPlaces { get; }
        #endregion

        #region Constructor/Destructor
        public EqualityPos(int decimalPlaces) { DecimalPlaces = decimalPlaces; }
        public EqualityPos() { DecimalPlaces = 4; }
        #endregion

        /// <summary>
        /// Folds two hashes into one. Example: num1 = 3, num2 = 5 gives n2 = 5 + 2 = 7 and a result
        /// of 3 + 49 = 52. Large inputs wrap silently, since the arithmetic is unchecked.
        /// </summary>
        public static int GetUniqueNumber(int num1, int num2)
        {
            int n2 = num2 + ((num1 + 1) / 2);
            return num1 + (n2 * n2);
        }

        #region IEqualityComparer<Position>
        //! <summary>
        //! Position equality comparer.
        //! Does value equality (see also <see cref="T:TalvaZa.Equality.EqualityPosition"/>)
        //! by comparing the coordinates within the Tolerance.
        //! </summary>
        //! <param name="x"></param>
        //! <param name="y"></param>
        //! <returns></returns>
        public bool Equals(Position x, Position y)
        {
            return Equals(x.Array, y.Array);
        }
        //! <summary>
        //! <b>FOR NON-NULL Position POINTER ONLY</b> GetHashCode gives every position the same HashValue (see also <see cref="T:TalvaZa.Equality.EqualityPosition"/>),
        //! so that positions within the Tolerance share one.
        //! </summary>
        //! <param name="obj"></param>
        //! <returns></returns>
        public int GetHashCode(Position obj)
        {
            // Any rounding puts two points within Tolerance that fall on either side of a rounding
            // boundary in different buckets, and a set would then keep both; so every position
            // hashes alike and Equals decides.
            return 0;
        }


        #endregion

        #region Variations on theme for the same sub-object types

        public bool Equals(Point3d x, Point3d y)
        {
            return Equals(new Position(x), new Position(y));
        }

        public int GetHashCode(Point3d obj) { return GetHashCode(new Position(obj.X, obj.Y, obj.Z)); }


        public bool Equals(Vector x, Vector y)
        {
            return Equals(new Position(x.Array), new Position(y.Array));
        }

        public int GetHashCode(Vector obj) { return GetHashCode(new Position(obj.Array)); }

        public bool Equals(Vector3d x, Vector3d y)
        {
            return Equals(new Vector(x), new Vector(y));
        }

        public int GetHashCode(Vector3d obj)
        {
            return GetHashCode(new Vector(obj));
        }
        #endregion

        /// <summary>
        /// Both arrays must hold exactly 3 values, otherwise this throws; a single null gives false
        /// instead of throwing.
        /// </summary>
        public bool Equals(double[] x, double[] y)
        {
            if (x == null && y == null)
                return true;
            if (x == null | y == null)
                return false;
            if (x.Length != 3)
                throw new ArgumentOutOfRangeException("x", "Array length must be  3");
            if (y.Length != 3)
                throw new ArgumentOutOfRangeException("y", "Array length must be  3");

            // True when no coordinate differs by more than Tolerance; a difference of exactly 0.01
            // still counts as equal.
            return ((!x.Where((t, i) => Math.Abs(t - y[i]) > Tolerance).Any()));
        }


        public int GetHashCode(double[] obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            // Length 2 is accepted here even though Equals rejects it; the array is hashed through
            // a Position.
            if (obj.Length != 2 && obj.Length != 3)
                throw new ArgumentOutOfRangeException("obj", "Array length must be 2 or 3");
            return GetHashCode(new Position(obj));
        }

        public bool Equals(Orientation x, Orientation y)
        {
            // All three axes must match within tolerance; the orientation is not normalised
            // beforehand, so opposite axes compare as different.
            return Equals(x.AxisX, y.AxisX) && Equals(x.AxisY, y.AxisY) && Equals(x.AxisZ, y.AxisZ);
        }

        public int GetHashCode(Orientation obj)
        {
            int hash1 = GetHashCode(obj.AxisX);
            int hash2 = GetHashCode(obj.AxisY);
            int hash3 = GetHashCode(obj.AxisZ);
            // Axes are combined in X, Y, Z order, so swapping two axes changes the hash.
            int uHash1 = GetUniqueNumber(hash1, hash2);
            return GetUniqueNumber(uHash1, hash3);
        }

        public bool Equals(Matrix3x3 x, Matrix3x3 y)
        {
            return Equals(new Orientation(x), new Orientation(y));
        }

        public int GetHashCode(Matrix3x3 obj)
        {
            return GetHashCode(new Orientation(obj));
        }

        public bool Equals(NXMatrix x, NXMatrix y)
        {
            return Equals(x.Element, y.Element);
        }

        public int GetHashCode(NXMatrix obj)
        {
            return GetHashCode(obj.Element);
        }

        public bool Equals(Snap.NX.Point x, Snap.NX.Point y)
        {
            // Unlike the other overloads, one null or two nulls gives false here.
            return (y != null) && (x != null) && Equals(x.Position, y.Position);
        }

        public int GetHashCode(Snap.NX.Point obj)
        {
            return GetHashCode(obj.Position);
        }

        public bool Equals(NXOpen.Point x, NXOpen.Point y)
        {
            return Equals(new Position(x), new Position(y));
        }

        public int GetHashCode(NXOpen.Point obj)
        {
            return GetHashCode(new Position(obj));
        }
    }
}
