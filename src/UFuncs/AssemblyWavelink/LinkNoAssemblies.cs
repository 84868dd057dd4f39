/*
 * Narrows the base link selection so that neither target bodies nor tool components can come from
 * assembly holders, which are recognised by the text after the last dash in a component's display
 * name.
 */
using System;
using System.Linq;
using NXOpen;
using NXOpen.Assemblies;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
    public abstract class LinkNoAssemblies : Link
    {
        protected LinkNoAssemblies(bool blankTools) : base(blankTools)
        {
        }

        /// <summary>
        /// Shared by both filters below and by subclasses that override them, so the holder rule
        /// stays the same everywhere.
        /// </summary>
        protected readonly Predicate<Component> IsNotAssemblyHolder = component => !IsAssemblyHolderOverride(component);

        protected override Predicate<Body> TargetFilter =>
            body => body.IsOccurrence && body.OwningComponent != null && IsNotAssemblyHolder(body.OwningComponent);

        protected override Predicate<Component> ToolFilter => IsNotAssemblyHolder;

        /// <summary>
        /// Returns true if the component displayName after its last dash matches any of the assembly holder strings
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        private static bool IsAssemblyHolderOverride(Component component)
        {
            try
            {
                int lastDashIndex = component.DisplayName.LastIndexOf('-');

                if (lastDashIndex < 0)
                    return false;

                // The suffix keeps the dash, so "DIE-lwr" gives "-lwr", which ends with "lwr";
                // "PART-1000" gives "-1000", which ends with "000"; matching is case-sensitive, so
                // "-LWR" does not match.
                string suffix = component.DisplayName.Substring(lastDashIndex);

                string[] suffixesToExclude = { "lwr", "upr", "lsh", "ush", "000" };
                string[] containsToExclude = { "lsp", "usp" };

                return
                    suffixesToExclude.Any(suffix.EndsWith) ||
                    containsToExclude.Any(suffix.Contains);
            }
            catch
            {
            }
            // Reached only when an exception was swallowed, so such a component counts as not a
            // holder.
            return false;
        }
    }
}
