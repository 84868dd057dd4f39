/*
 * Builds a job's transfer die set. It ensures a simulation part exists, clones the 900 strip and
 * one lower shoe assembly per shoe key, and loads the layout parts. It then creates transfer
 * shoes, per-op 000 details, upper and lower holders, a combined holder and the 900 assembly, with
 * each stage finishing for every shoe before the next begins. Afterwards it deletes fasteners,
 * subtracts handling holes, sets layer states and saves, renames the shoe components, and adds and
 * replaces a strip-control component in the 000 parts. _shoeOps keys drive the per-shoe steps and
 * its values the per-op steps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalvaZa.Extensions;
using TalvaZa.JobFolders;
using Snap;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;

namespace TalvaZa.UFuncs.CloneAssembly.Cloning
{
    public class Transfer000Creator : Cloning
    {
        private readonly Part.Units _unit;
        /// <summary>
        /// Maps each shoe op name to the op names under it.
        /// </summary>
        private readonly IDictionary<string, string[]> _shoeOps;

        public Transfer000Creator(IGFolder folder, IDictionary<string, string[]> shoeOps, Part.Units unit, bool isExternal) : base(folder, isExternal)
        {
            _shoeOps = shoeOps;
            _unit = unit;
        }

        protected override string ProcessArguments { get { throw new NotSupportedException(); } }
        /// <summary>
        /// Only the 900 shoe's 000 detail file is checked, whatever else exists.
        /// </summary>
        public override bool IsCloned => File.Exists(Folder.Detail("900", "000"));

        protected override void Clone()
        {
            // Copied only when missing. The part is loaded before the 900 strip clone, which
            // points its simulation component at this same file.
            if (!File.Exists(Folder.Simulation))
                File.Copy(@"G:\0Template\0start\Simulation\0000-simulation.prt", Folder.Simulation);
            var simPart = Globals.FindOrLoadPart(Folder.Simulation);

            var strip900 = new Strip900Creator(Folder);
            // Runs the 900 strip clone, whose own guard skips the work when the 900 strip already
            // exists.
            strip900.ExecuteClone();

            var assemblies = new List<ShoeAssemblyCreator>();
            foreach (var shoeOp in _shoeOps.Keys)
            {
                // Every shoe key gets a lower, non-external shoe assembly.
                assemblies.Add(new ShoeAssemblyCreator(Folder, _unit, Constants.AssemblyUprLwr.Lower, shoeOp, false));
            }
            foreach (var assmyShoeOp in assemblies)
                assmyShoeOp.ExecuteClone();

            // Loads the seed strip-control and every layout file into the session before the
            // create stages run.
            Globals.FindOrLoadPart(@"G:\0Library\SeedFiles\Layout\XXXX-strip-control.prt");
            foreach (var file in Folder._LayoutFiles())
                Globals.FindOrLoadPart(file);

            foreach (var op in assemblies)
            {
                CreateTransferShoe(Folder, op.Op);
            }
            foreach (var shoeOp in _shoeOps.Keys)
            {
                foreach (var op in _shoeOps[shoeOp])
                {
                    CreateTransferOp000(Folder, op);
                }
            }
            foreach (var shoeOp in _shoeOps.Keys)
            {
                CreateTransferHolderUprLwr(Folder, Constants.AssemblyUprLwr.Lower, shoeOp, _shoeOps[shoeOp]);
                CreateTransferHolderUprLwr(Folder, Constants.AssemblyUprLwr.Upper, shoeOp, _shoeOps[shoeOp]);
            }

            foreach (var shoeOp in _shoeOps.Keys)
            {
                // Joins the first two characters of each op name; ops "010" and "020" give "0102".
                var happylittlePartDisplay = _shoeOps[shoeOp]
                    .Aggregate("", (current, op) => current + $"{op[0]}{op[1]}");
                CreateTransferHolder000(Folder, happylittlePartDisplay);
            }

            foreach (var shoeOp in _shoeOps.Keys)
            {
                // Saves the shoe's 000 detail and then each of its ops' 000 details.
                var leaf000 = Folder.Detail(shoeOp, "000");
                Globals.FindOrLoadPart(leaf000)._Save();
                foreach (var op in _shoeOps[shoeOp])
                    Globals.FindOrLoadPart(Folder.Detail(op, "000"))._Save();
            }

            CreateTransfer900(Folder);

            foreach (var shoe in _shoeOps.Keys)
            {
                // Delete fasteners from Parallel plates
                foreach (var p in Folder._ParallelFilePaths(shoe))
                {
                    // Fasteners are removed from each parallel plate using the job's unit.
                    Extensions.DeleteFasteners(Globals.FindOrLoadPart(p), _unit);
                }

                // Delete Fasteners from Upper/Lower plates
                Extensions.DeleteFasteners(Globals.FindOrLoadPart(Folder._UpperPlatePath(shoe)), _unit);
                Extensions.DeleteFasteners(Globals.FindOrLoadPart(Folder._LowerPlatePath(shoe)), _unit);

                // Subtract handling holes from Upper/Lower plates
                Extensions.SubtractHandlingHoles(Globals.FindOrLoadPart(Folder._LowerPlatePath(shoe)));
                Extensions.SubtractHandlingHoles(Globals.FindOrLoadPart(Folder._UpperPlatePath(shoe)));
            }

            // Set Layers
            foreach (var folder in Folder._AssemblyFolders())
            {
                // Only top-level .prt files in each assembly folder are loaded, given layer states
                // and saved.
                var partPaths = Directory.GetFiles(folder, "*.prt", SearchOption.TopDirectoryOnly);
                foreach (var partPath in partPaths)
                {
                    var part = Globals.FindOrLoadPart(partPath);
                    part._SetLayerStates();
                    part._Save();
                }
            }

            foreach (var shoeOp in _shoeOps.Keys)
            {
                // The part is looked up by its customer-shoe-000 name without a folder or
                // extension.
                var part = Globals.FindOrLoadPart(Folder.CustomerNumber + "-" + shoeOp + "-000");
                // Single throws unless exactly one descendant display name ends with "ush", and
                // the same holds for "lsh" below.
                var ush = part.ComponentAssembly.RootComponent._DescendantsAll().Single(c => c.DisplayName.EndsWith("ush"));
                ush.SetName("USH");
                var lsh = part.ComponentAssembly.RootComponent._DescendantsAll().Single(c => c.DisplayName.EndsWith("lsh"));
                lsh.SetName("LSH");

                // A seed strip-control component is added, replaced by the job's strip control,
                // and then deleted before the part is saved.
                var ac = part._AddComponent(@"G:\0Library\SeedFiles\Layout\XXXX-strip-control.prt");
                ac._ReplacePart(Folder.StripControl, true);
                Snap.NX.NXObject.Delete(ac);

                part._Save();
            }
            
            // Among the 900 folder's op part files, only those ending in "-000.prt" get the same
            // add, replace and delete sequence.
            var opPath = Folder._FolderOpPartFiles("900").ToArray();
            for (var i = 0; i < opPath.Length; i++)
            {
                var path = opPath[i];
                if (!path.EndsWith("-000.prt"))
                    continue;

                var stripPart = Globals.FindOrLoadPart(path);
                var ac = stripPart._AddComponent(@"G:\0Library\SeedFiles\Layout\XXXX-strip-control.prt");
                ac._ReplacePart(Folder.StripControl, true);
                Snap.NX.NXObject.Delete(ac);
                stripPart._Save();
            }
        }
    }
}
