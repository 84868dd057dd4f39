/*
 * Clones a seed strip layout assembly into a job folder. The seed strip is loaded with session
 * load options that take components from its directory, load all of them and load interpart data.
 * Each listed child part is then saved under the customer number, and the seed simulation
 * component is pointed at the job's simulation part. Last, the strip is saved to the job strip
 * path. Subclasses change the seed list, seed path and target path through the virtual properties,
 * and the work is skipped when the target file already exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalvaZa.Extensions;
using TalvaZa.JobFolders;
using NXOpen;
using NXOpen.Assemblies;
using Snap;

namespace TalvaZa.UFuncs.CloneAssembly.Cloning
{
    public class Strip010Creator : Cloning
    {
        public Strip010Creator(IGFolder folder, bool isExternal) : base(folder, isExternal) { }
        public Strip010Creator(IGFolder folder) : this(folder, false) { }

        /// <summary>
        /// Display names of seed children to copy. Clone swaps their "XXXX" token for the customer
        /// number, and the list is virtual so a subclass can extend it.
        /// </summary>
        protected virtual IEnumerable<string> SeedLeaves => new[] {
            "XXXX-strip-control",
            "XXXX-010-layout",
            "XXXX-Press-01-Assembly",
            "XXXX-Press-02-Assembly",
            "XXXX-Press-03-Assembly",
            "XXXX-Press-04-Assembly",
            "XXXX-Press-05-Assembly",
            "XXXX-Press-06-Assembly",
            "XXXX-Press-07-Assembly",
            "XXXX-Press-08-Assembly",
            "XXXX-Press-09-Assembly",
            "XXXX-Press-10-Assembly",
            "XXXX-010-blank",
        };
        protected virtual string SeedStrip => @"G:\0Library\SeedFiles\Layout\XXXX-010-strip.prt";
        /// <summary>
        /// IsCloned and the guard in Clone both test this path, so an override moves both checks
        /// together.
        /// </summary>
        protected virtual string JobStrip => Folder.Strip("010");
        public override bool IsCloned => File.Exists(JobStrip);

        /// <summary>
        /// This creator builds no process arguments, so reading the property throws.
        /// </summary>
        protected override string ProcessArguments { get { throw new NotSupportedException(); } }

        protected override void Clone()
        {
            // 1) if the strip is already made, just return.
            if (File.Exists(JobStrip))
                return;

            // These options are set before the seed strip is loaded so that its components resolve
            // with them.
            Session.GetSession().Parts.LoadOptions.ComponentLoadMethod = LoadOptions.LoadMethod.FromDirectory;
            Session.GetSession().Parts.LoadOptions.SetInterpartData(true, LoadOptions.Parent.Immediate);
            Session.GetSession().Parts.LoadOptions.ComponentsToLoad = LoadOptions.LoadComponents.All;

            var seedStrip = Globals.FindOrLoadPart(SeedStrip);

            var component = default(Component);

            foreach (var displayName in SeedLeaves)
            {
                // Searches all descendants case-insensitively and takes the first match. A missing
                // name is only reported to the info window and skipped.
                var c = seedStrip.ComponentAssembly.RootComponent._DescendantsAll().FirstOrDefault(child => string.Equals(child.DisplayName, displayName, StringComparison.CurrentCultureIgnoreCase));
                if (c == null)
                    InfoWindow.WriteLine($"Could not find a child component with matching display name \"{displayName}\".");
                else
                {
                    // With customer number 1234, "XXXX-010-layout" becomes 1234-010-layout.prt in
                    // the layout folder. Replace is case-sensitive, so only an uppercase token is
                    // swapped.
                    var partName = c.DisplayName.Replace("XXXX", Folder.CustomerNumber);
                    var partPath = Folder.LayoutFolder + "\\" + partName + ".prt";
                    var layoutPart = (Part)c.Prototype;
                    layoutPart.SaveAs(partPath);
                }
            }

            var seedSimulationPart = Globals.FindOrLoadPart(@"G:\0Template\0start\Simulation\0000-simulation.prt");

            // Takes the first unsuppressed descendant whose display name equals the seed
            // simulation leaf exactly, case-sensitive unlike the search above.
            component = seedStrip.ComponentAssembly.RootComponent._Descendants()
                .Where(comp => !comp.IsSuppressed)
                .FirstOrDefault(comp => comp.DisplayName == seedSimulationPart.Leaf);

            if (component == null)
                InfoWindow.WriteLine("Could not find a seed simulation component.");
            else
            {
                // The template is copied only when the job simulation part is missing, so an
                // existing one is kept and reused.
                if (!File.Exists(Folder.Simulation))
                    File.Copy(@"G:\0Template\0start\Simulation\0000-simulation.prt", Folder.Simulation);
                component._ReplacePart(Folder.Simulation, true);
            }

            // Saved last, so the existence guard only sees this file after every earlier step has
            // run.
            seedStrip.SaveAs(JobStrip);
        }
    }
}
