/*
 * Reuses the 010 strip cloning to build the job's 900 strip from the 900 seed strip. It copies the
 * base seed children plus the 010 strip and 020 layout parts, and all of the work runs in the base
 * Clone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TalvaZa.Extensions;
using TalvaZa.JobFolders;
using NXOpen;
using NXOpen.Assemblies;

namespace TalvaZa.UFuncs.CloneAssembly.Cloning
{
    public class Strip900Creator : Strip010Creator
    {
        public Strip900Creator(IGFolder folder, bool isExternal) : base(folder, isExternal) { }
        public Strip900Creator(IGFolder folder) : this(folder, false) { }

        protected override string JobStrip => Folder.Strip("900");
        /// <summary>
        /// The base names are yielded first, then two extras. The sequence is rebuilt each time
        /// Clone enumerates it.
        /// </summary>
        protected override IEnumerable<string> SeedLeaves
        {
            get
            {
                foreach (var leaf in base.SeedLeaves)
                    yield return leaf;
                yield return "XXXX-010-strip";
                yield return "XXXX-020-layout";
            }
        }

        /// <summary>
        /// Guards on the 900 file, as the base does on JobStrip.
        /// </summary>
        protected override void Clone()
        {
            // 1) if the strip is already made, just return.
            if (File.Exists(Folder.Strip("900")))
                return;

            base.Clone();
        }

        protected override string SeedStrip => @"G:\0Library\SeedFiles\Layout\XXXX-900-strip.prt";
        /// <summary>
        /// As in the base, reading process arguments throws.
        /// </summary>
        protected override string ProcessArguments { get { throw new NotSupportedException(); } }
    }
}
