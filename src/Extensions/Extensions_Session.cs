using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalvaZa.Exceptions;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Utilities;
using Session = NXOpen.Session;

namespace TalvaZa.Extensions
{
    public static class Extensions_Session
    {
        /// <summary>
        ///     Opens or gets specified assembly in session. Will then
        ///     right click open the assembly a specified number of times.
        /// </summary>
        /// <param name="session">This Session</param>
        /// <param name="assemblyPath">File Path of Assembly</param>
        /// <param name="rightClickOpens">
        ///     Number of times Right Click Open should be used to open all children of assembly.
        /// </param>
        /// <returns>Returns true if assembly is fully loaded. False otherwise.</returns>
        public static bool _FullyLoadAssembly(this Session session, string assemblyPath, int rightClickOpens = 3)
        {
            // Matches the exact FullPath string. A path that differs only in case or separators is
            // not found here and goes on to Open. SingleOrDefault throws if two loaded parts share
            // the path.
            Part owner = (Part)session.Parts.ToArray().SingleOrDefault(p => p.FullPath == assemblyPath);
            if (owner == null)
            {
                owner = session.Parts.Open(assemblyPath, out PartLoadStatus loadStatus);
                // The load status is only disposed. Whether children loaded is judged afterwards
                // by _IsAssemblyFullyLoaded.
                loadStatus.Dispose();
            }
            // A zero or negative count skips this loop, so only the current load state is checked.
            for (int i = 0; i < rightClickOpens; i++)
            {
                owner._RightClickOpen();
            }
            return owner._IsAssemblyFullyLoaded();
        }

        /// <summary>
        /// Will find a loaded part given a partPath,
        /// or attempt to load part with given partPath.
        /// </summary>
        /// <param name="session">Session for the part to load with.</param>
        /// <param name="partPath">File Path of part</param>
        /// <returns>Found or loaded part.</returns>
        public static Part _FindOrLoadPart(this Session session, string partPath)
        {
            // Loaded parts are looked up by name before the file check. A loaded part is therefore
            // returned even if its file no longer exists.
            if (Globals.IsStringLoaded(partPath))
                return (Part) Snap.NX.Part.FindByName(partPath);
            if(!File.Exists(partPath)) throw new FileNotFoundException($"Could not find part path. \"{partPath}\"", partPath);
            var part = Globals.TheSession.Parts.Open(partPath, out PartLoadStatus loadStatus);
            loadStatus.Dispose();
            return part;
        }

        public static void _CloseAllParts(this Session session)
        {
            session.Parts.CloseAll(BasePart.CloseModified.CloseModified, null);
        }

        public static TaggedObject _ConvertTag(this Session session, Tag tag)
        {
            // A null tag throws NullTagException here and never reaches the object manager.
            if (tag == Tag.Null) throw new NullTagException();
            return session.GetObjectManager().GetTaggedObject(tag);
        }

        /// <summary>
        /// Throws InvalidCastException if the object is not a TSource.
        /// </summary>
        public static TSource _ConvertTag<TSource>(this Session session, Tag tag) where TSource : TaggedObject => (TSource) session._ConvertTag(tag);

        // Added to remove ambiguity in methods.
        public static Component _ConvertTagToComponent(this Session session, Tag tag) => session._ConvertTag<Component>(tag);

        /// <summary>
        /// Lazy: a null tag throws only when enumeration reaches it, after earlier objects have
        /// already been yielded.
        /// </summary>
        public static IEnumerable<TaggedObject> _ConvertTags
            (this Session session, IEnumerable<Tag> tags)
        {
            foreach (Tag tag in tags)
            {
                if (tag == Tag.Null) throw new NullTagException();
                yield return session._ConvertTag(tag);
            }
        }
        /// <summary>
        /// Eager counterpart. A null array throws ArgumentNullException, and a null element throws
        /// NullTagException through _ConvertTag.
        /// </summary>
        public static TaggedObject[] _ConvertTags(this Session session, params Tag[] tags)
        {
            if (tags == null) throw new ArgumentNullException(nameof(tags));
            TaggedObject[] objArr = new TaggedObject[tags.Length];
            for (int i = 0; i < tags.Length; i++)
            {
                objArr[i] = session._ConvertTag(tags[i]);
            }
            return objArr;
        }

        /// <summary>
        ///     Immediately switches to "Modeling" Application in Current Session.
        /// </summary>
        /// <param name="session">This Session</param>
        public static void _SwitchToModeling(this Session session)
        {
            session.ApplicationSwitchImmediate("UG_APP_MODELING");
        }
        /// <summary>
        ///     Immediately switches to "Drafting" Application in Current Session.
        /// </summary>
        /// <param name="session">This Session</param>
        public static void _SwitchToDrafting(this Session session)
        {
            session.ApplicationSwitchImmediate("UG_APP_DRAFTING");
        }

        /// <summary>
        /// Only highlighting is turned off. The cleanup object is disposed after it runs.
        /// </summary>
        public static void CleanUpHighlight()
        {
            using (PartCleanup cleanup = Globals.TheSession.NewPartCleanup())
            {
                cleanup.TurnOffHighlighting = true;
                cleanup.DoCleanup();
            }
        }
    }
}
