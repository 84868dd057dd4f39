/*
 * Treats NX components and parts as equal when their names match after any folder and final
 * extension are stripped, so the class can serve as a comparer for hashed collections or distinct
 * and set operations. Components compare by DisplayName and parts by Leaf. The Snap wrapper
 * overloads unwrap to the NXOpen object and reuse those overloads, so every type ends in one
 * private string comparison and one string hash.
 */
using NXOpen;
using NXOpen.Assemblies;

using System;
using System.Collections.Generic;
using System.IO;

using Component = NXOpen.Assemblies.Component;
using Part = NXOpen.Part;

namespace TalvaZa.Equality
{
    public class EqualityDisplayName
        : IEqualityComparer<Component>, IEqualityComparer<Snap.NX.Component>
        , IEqualityComparer<BasePart>, IEqualityComparer<Part>, IEqualityComparer<Snap.NX.Part>
    {
        /// <summary>
        /// Two nulls are equal and a single null is not. Otherwise "1234-010-005.prt" and
        /// "1234-010-005" both reduce to "1234-010-005" and match, while the ordinal == keeps "ABC"
        /// and "abc" apart.
        /// </summary>
        private bool Equals(string x, string y)
        {
            if (x == null && y == null)
                return true;
            else if (x == null | y == null)
                return false;
            string leafX = Path.GetFileNameWithoutExtension(x);
            string leafY = Path.GetFileNameWithoutExtension(y);
            return leafX == leafY;
        }

        /// <summary>
        /// Hashes the same stripped name that Equals compares, so any two strings Equals accepts
        /// hash alike; a null name throws instead of hashing.
        /// </summary>
        private int GetHashCode(string obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            return Path.GetFileNameWithoutExtension(obj).GetHashCode();
        }

        public bool Equals(Component x, Component y)
        {
            if (x == null && y == null)
                return true;
            else if (x == null | y == null)
                return false;
            return Equals(x.DisplayName, y.DisplayName);
        }

        public int GetHashCode(Component obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            return GetHashCode(obj.DisplayName);
        }

        public bool Equals(Snap.NX.Component x, Snap.NX.Component y)
        {
            if (x == null && y == null)
                return true;
            else if (x == null | y == null)
                return false;
            // Delegates to the Component overload, which compares display names.
            return Equals(x.NXOpenComponent, y.NXOpenComponent);
        }

        public int GetHashCode(Snap.NX.Component obj)
        {            
            return GetHashCode(obj.NXOpenComponent);
        }

        public bool Equals(BasePart x, BasePart y)
        {
            if (x == null && y == null)
                return true;
            else if (x == null | y == null)
                return false;
            // Leaf goes through the same name stripping as display names.
            return Equals(x.Leaf, y.Leaf);            
        }

        public int GetHashCode(BasePart obj)
        {
            return GetHashCode(obj.Leaf);
        }

        public bool Equals(Part x, Part y)
        {
            if (x == null && y == null)
                return true;
            else if (x == null | y == null)
                return false;
            return Equals(x.Leaf, y.Leaf);
        }

        public int GetHashCode(Part obj)
        {
            return GetHashCode(obj.Leaf);
        }

        public bool Equals(Snap.NX.Part x, Snap.NX.Part y)
        {
            if (x == null && y == null)
                return true;
            else if (x == null | y == null)
                return false;
            return Equals(x.NXOpenPart, y.NXOpenPart);
        }

        public int GetHashCode(Snap.NX.Part obj)
        {
            return GetHashCode(obj.NXOpenPart);
        }
    }
}
