/*
 * Abstract Cloning subclass that makes each concrete creator supply top-level file paths and two
 * string sets of parts to hide on layers 255 and 256.
 */
using System.Collections.Generic;
using TalvaZa.JobFolders;

namespace TalvaZa.UFuncs.CloneAssembly.Cloning
{
    public abstract class AssemblyCreator : Cloning
    {
        public abstract IEnumerable<string> TopLevel000FilePaths { get; }
        public abstract IEnumerable<string> PartsToHideLayer255 { get; }
        public abstract IEnumerable<string> PartsToHideLayer256 { get; }

        protected AssemblyCreator(IGFolder folder, bool isExternal) : base(folder, isExternal)
        {
        }
    }
}
