/*
 * Compares NX curves by the tag of the object each wrapper holds, so two wrappers of one NX curve
 * count as equal. The Snap overloads unwrap to the NXOpen curve and reuse the same tag logic.
 */
using NXOpen;
using System.Collections.Generic;



namespace TalvaZa.Equality
{
    //! <summary>
    //! ICurve_ Equality, which compares by-value
    //!  Comparer for NXOpen.ICurve
    //!  the ICurve_ objects are wrappers which are reallocated
    //!  for the same NX internal curve object wrapped
    //! </summary>
    public class EqualityICurve : IEqualityComparer<ICurve>, IEqualityComparer<Snap.NX.ICurve>
    {
        public bool Equals(ICurve x, ICurve y)
        {
            if ((x == null) && (y == null))
                return true;
            if ((x == null) ^ (y == null))
                return false;
            // The hash is the tag itself, so equal hashes here mean the same NX object; two nulls
            // are equal and one null is not.
            return GetHashCode(x) == GetHashCode(y);
        }

        public bool Equals(Snap.NX.ICurve x, Snap.NX.ICurve y)
        {
            if ((x == null) && (y == null))
                return true;
            if ((x == null) ^ (y == null))
                return false;

            return GetHashCode(x.NXOpenICurve) == GetHashCode(y.NXOpenICurve);
        }

        public int GetHashCode(ICurve obj)
        {
            if (obj == null)
                throw new System.ArgumentNullException("obj");

            // An ICurve without a tag has nothing to compare by, so it throws rather than falling
            // back to reference identity.
            var curve = obj as TaggedObject;
            if (curve == null)
                throw new System.ArgumentException("Object was not a tagged object. " + obj.GetType().Name, "obj");

            return (int)curve.Tag;
        }

        public int GetHashCode(Snap.NX.ICurve obj) { return GetHashCode(obj.NXOpenICurve); }
    }
}
