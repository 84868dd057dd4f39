/*
 * Converts NX tags to objects, tests them and deletes them through the UF session and the object
 * manager. The typed converters come in pairs: the OrNull form gives null for a null tag or a
 * wrong type, and the plain form throws instead. _ToObjects converts lazily and stops with an
 * exception at the first null tag it reaches.
 */
using TalvaZa.Exceptions;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.UF;
using NXOpen.Utilities;
using System;
using System.Collections.Generic;
using Session = NXOpen.Session;

namespace TalvaZa.Extensions
{
    public static class Extensions_Tag
    {
        public static void _Delete(this Tag tag)
        {
            // Deletes the object directly through the UF layer, with no null check on the tag.
            Globals.TheUFSession.Obj.DeleteObject(tag);
        }

        public static TaggedObject _ToTaggedObject(this Tag tag)
        {
            // No null-tag check is made here, unlike _ToNXObjectOrNull.
            return Globals.TheSession.GetObjectManager().GetTaggedObject(tag);
        }

        public static TSource _ToTaggedObject<TSource>(this Tag tag) where TSource : TaggedObject => (TSource)tag._ToTaggedObject();

        public static bool _IsNullTag(this Tag tag)
        {
            return tag == Tag.Null;
        }

        public static bool _IsAlive(this Tag tag)
        {
            // The tag counts as alive only when the UF status code equals 3 exactly.
            return UFSession.GetUFSession().Obj.AskStatus(tag) == 3;
        }

        public static IEnumerable<NXObject> _ToObjects(this IEnumerable<Tag> tags)
        {
            foreach (Tag tag in tags)
            {
                // Because this is an iterator, tags before a null one are already yielded when the
                // exception is thrown.
                if (tag._IsNullTag()) throw new InvalidOperationException("Cannot convert a null tag to an object.");
                yield return (NXObject)NXObjectManager.Get(tag);
            }
        }

        public static TSource _ToNXObject<TSource>(this Tag tag) where TSource : TaggedObject
        {
            TSource nxObj = tag._ToNXObjectOrNull<TSource>();
            
            if (nxObj == null)
            {
                // Reached both for a null tag and for an object that is not a TSource, since the
                // OrNull form uses a safe cast.
                throw new Exception("Tag was equal to Null.");
            }

            return nxObj;
        }
        
        public static TSource _ToNXObjectOrNull<TSource>(this Tag tag) where TSource : TaggedObject
        {
            return tag == Tag.Null ? null : NXObjectManager.Get(tag) as TSource;
        }
        
        public static ReferenceSet _ToReferenceSet(this Tag tag) => tag._ToNXObject<ReferenceSet>();
        public static Component _ToComponent(this Tag tag) => tag._ToNXObject<Component>();
    }
}
