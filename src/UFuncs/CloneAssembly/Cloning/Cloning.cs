/*
 * Builds NX assembly part files for a transfer-die job folder. Each static builder follows the
 * same steps: copy a seed part to the target path if it is missing, load it as the display part,
 * add and align components, set reference sets and layer states, fit the view and save. The
 * *WithProcess methods only return an unstarted Process whose arguments name this assembly, a
 * builder method and the job folder, so that builder can run in a separate NX session. The holder
 * builders find the upper and lower holder files that CreateTransferHolderUprLwr writes by
 * matching their names in the 900 op folder. The abstract base chooses between running Clone in
 * this session and starting a process.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TalvaZa.Extensions;
using TalvaZa.JobFolders;
using Snap.NX;

namespace TalvaZa.UFuncs.CloneAssembly.Cloning
{
    public abstract class Cloning
    {
        /// <summary>
        /// Matches leaf names such as "1234-0102-upr": opNum captures "0102" and assembly captures
        /// "upr". The match is case-sensitive, so "LWR" does not match. Both holder scanners use
        /// this pattern to pick files out of the 900 folder.
        /// </summary>
        public const string AssemblyHolderRegex = @"^\d+-(?<opNum>\d+)-(?<assembly>lwr|upr)$";

        private readonly IGFolder _folder;
        /// <summary>
        /// Stays null until ExecuteClone starts an external run, and is never set for an in-process
        /// clone.
        /// </summary>
        protected Process _process = null;

        public IGFolder Folder { get { return _folder; } }

        protected Cloning(IGFolder folder, bool isExternal)
        {
            _folder = folder;

            IsExternal = isExternal;
        }

        /// <summary>
        /// An in-process clone runs Clone synchronously. An external clone starts the runner with
        /// ProcessArguments and returns without waiting, so callers must poll HasExited to learn
        /// when it is done.
        /// </summary>
        public void ExecuteClone()
        {
            if (!IsExternal)
            {
                Clone();
            }
            else
            {
                _process = new Process
                {
                    StartInfo = new ProcessStartInfo
                    {
                        FileName = @"C:\Program Files\Siemens\NX 11.0\NXBIN\run_managed.exe",
                        Arguments = ProcessArguments
                    }
                };
                _process.Start();
            }
        }
        protected abstract string ProcessArguments { get; }
        protected abstract void Clone();

        protected bool IsExternal { get; }
        public abstract bool IsCloned { get; }
        /// <summary>
        /// Reports true when no process was started, either because the clone ran in-process or
        /// because ExecuteClone has not been called, so a wait loop on it ends at once.
        /// </summary>
        public bool HasExited => _process?.HasExited ?? true;

        /// <summary>
        /// The arguments come out as "&lt;assembly path&gt;" CreateTransferOp000 "&lt;job
        /// folder&gt;" 010. The op is appended unquoted, so it must not contain spaces.
        /// </summary>
        public static Process CreateTransferOp000WithProcess(IGFolder Folder, string op)
        {
            return new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = @"C:\Program Files\Siemens\NX 11.0\NXBIN\run_managed.exe",
                    Arguments =
                        @"""" + Assembly.GetExecutingAssembly().Location +
                        @""" CreateTransferOp000 """ + Folder.JobFolder + @""" " + op
                }
            };
        }

        public static void CreateTransferOp000(IGFolder Folder, string op)
        {
            // Both the lower and the upper sub-assemblies are built first, because their detail
            // files must exist before they can be added as components below.
            CreateTransferOpUspLsp(Folder, op, Constants.AssemblyUprLwr.Lower);
            CreateTransferOpUspLsp(Folder, op, Constants.AssemblyUprLwr.Upper);

            var partFileName = Folder.Detail(op, "000");
            var uspFileName = Folder.Detail(op, "usp" + op);
            var lspFileName = Folder.Detail(op, "lsp" + op);

            // An existing 000 file is reused rather than overwritten, so the method can be rerun
            // for the same op.
            if (!System.IO.File.Exists(partFileName))
                System.IO.File.Copy(@"G:\0Library\SeedFiles\Components\seed-base.prt", partFileName);

            var part = Globals.FindOrLoadPart(partFileName);
            Globals._DisplayPart = part;

            //add usp
            var uspComponent = part._AddComponent(uspFileName, "Entire Part", "USP", 101);
            part._Align(uspComponent);
            uspComponent._ReferenceSet("BODY");

            //add lsp
            var lspComponent = part._AddComponent(lspFileName, "Entire Part", "LSP", 1);
            part._Align(lspComponent);
            lspComponent._ReferenceSet("BODY");

            // Op "010" uses the 010 strip. Any other op uses its own layout if that file exists
            // and otherwise falls back to the 020 layout; for example, op "030" with no layout
            // file gets Layout("020").
            var layoutFileName = op == "010" ? Folder.Strip("010") : (System.IO.File.Exists(Folder.Layout(op)) ? Folder.Layout(op) : Folder.Layout("020"));
            var layoutNX = op == "010" ? "strip" : "layout";
            var layoutComponent = part._AddComponent(layoutFileName, "Entire Part", layoutNX, 200);

            part._Align(layoutComponent);
            layoutComponent._ReferenceSet("BODY");

            //add strip-control (done)
            var stripControlComponent = part._AddComponent(@"G:\0Library\SeedFiles\Layout\XXXX-strip-control.prt");
            // The seed strip-control component has all its occurrences replaced by the job's strip
            // control, and the component itself is deleted right afterwards.
            stripControlComponent._ReplacePart(Folder.StripControl, replaceAllOccurrences: true);

            //get rid of intermediate component
            NXObject.Delete(stripControlComponent);

            //set layer states
            part.Layers.SetState(1, NXOpen.Layer.State.WorkLayer);
            // Layers 101 and 200 hold the USP and layout components added above, and layer 1 holds
            // LSP, so all three stay selectable.
            part.Layers.SetState(101, NXOpen.Layer.State.Selectable);
            part.Layers.SetState(200, NXOpen.Layer.State.Selectable);


            part.ModelingViews.WorkView.Fit();

            part._Save();
        }

        /// <summary>
        /// Builds a single lsp or usp sub-assembly for an op: it contains only the layout, or the
        /// strip for op 010, aligned on layer 200 with the BODY reference set.
        /// </summary>
        public static void CreateTransferOpUspLsp(IGFolder Folder, string op, Constants.AssemblyUprLwr assemblyUprLwr)
        {
            // The op folder has to exist before the seed copy, because File.Copy does not create
            // directories.
            if (!System.IO.Directory.Exists(Folder.FolderOp(op))) System.IO.Directory.CreateDirectory(Folder.FolderOp(op));

            // For example, Lower with op "020" gives Detail("020", "lsp020").
            var lsp_usp = assemblyUprLwr == Constants.AssemblyUprLwr.Lower ? "lsp" : "usp";
            var fileName = Folder.Detail(op, lsp_usp + op);

            var layoutFileName = op == "010" ? Folder.Strip("010") : (System.IO.File.Exists(Folder.Layout(op)) ? Folder.Layout(op) : Folder.Layout("020"));
            var layoutNX = op == "010" ? "strip" : "layout";

            // As with the other seed copies, an existing usp/lsp file is kept, so
            // CreateTransferOp000 can be rerun for the same op.
            if (!System.IO.File.Exists(fileName))
                System.IO.File.Copy(@"G:\0Library\SeedFiles\Components\seed-base.prt", fileName);

            var part = Globals.FindOrLoadPart(fileName);
            Globals._DisplayPart = part;

            var layoutComponent = part._AddComponent(layoutFileName, "Entire Part", layoutNX, 200);

            part._Align(layoutComponent);
            layoutComponent._ReferenceSet("BODY");

            //set layer states
            part.Layers.SetState(1, NXOpen.Layer.State.WorkLayer);
            part.Layers.SetState(200, NXOpen.Layer.State.Selectable);

            part.ModelingViews.WorkView.Fit();

            part._Save();
        }

        /// <summary>
        /// The ops are joined with spaces and passed as one quoted argument, for example
        /// ["010","020"] becomes "010 020", and an empty array gives "". The side is passed by its
        /// enum name.
        /// </summary>
        public static Process CreateTransferHolderUprLwrWithProcess(IGFolder Folder, Constants.AssemblyUprLwr _assemblyUprLwr, string shoeOp, string[] ops)
        {
            var opString = ops.Aggregate("", (current, op) => current + (op + " ")).TrimEnd(' ');
            return new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = @"C:\Program Files\Siemens\NX 11.0\NXBIN\run_managed.exe",
                    Arguments = @""""
                        + Assembly.GetExecutingAssembly().Location + @""" CreateTransferHolderUprLwr """ + Folder.JobFolder + @"""" + " "
                        + _assemblyUprLwr.ToString() + " "
                        + shoeOp + " "
                        + @""""+opString+@""""
                }
            };
        }

        public static void CreateTransferHolderUprLwr(IGFolder Folder, Constants.AssemblyUprLwr _assemblyUprLwr, string shoeOp, string[] ops)
        {
            // Concatenates the first two characters of each op: ["010","020"] gives "0102". An op
            // shorter than two characters throws IndexOutOfRangeException.
            var opString = ops.Aggregate("", (current, op) => current + $"{op[0]}{op[1]}");
            // The enum's zero value selects the lower names LSP, LSH and LWR; any other value
            // selects the upper ones.
            var lsp_usp = _assemblyUprLwr == 0 ? "LSP" : "USP";
            var lsh_ush = _assemblyUprLwr == 0 ? "LSH" : "USH";
            var shoeLowercase = _assemblyUprLwr == 0 ? "LWR" : "UPR";
            // For customer 1234 with ops 010 and 020 on the lower side, this gives "<900
            // folder>\1234-0102-lwr.prt", a name that AssemblyHolderRegex matches later.
            var filePath = Folder.FolderOp("900") + System.IO.Path.DirectorySeparatorChar + Folder.CustomerNumber + "-" + opString + @"-" + shoeLowercase.ToLower() + @".prt";

            if (!System.IO.Directory.Exists(Folder.FolderOp("900")))
                System.IO.Directory.CreateDirectory(Folder.FolderOp("900"));

            if(!System.IO.File.Exists(filePath))
                System.IO.File.Copy(@"G:\0Library\SeedFiles\Components\seed-base.prt", filePath);

            var part = Globals.FindOrLoadPart(filePath);
            // Each op component and the shoe are added to this BODY reference set, so a parent
            // assembly that shows BODY sees all of them.
            var refsetBody = part._FindOrCreateReferenceSet("BODY");
            Globals._DisplayPart = part;

            (Globals._DisplayPart).Layers.SetState(1, NXOpen.Layer.State.WorkLayer);

            foreach (var op in ops)
            {
                // Each op's lsp or usp detail gets a name such as "LSP020" and layer
                // int.Parse(op), so op "020" goes on layer 20. An op that is not numeric throws
                // FormatException.
                var componentUprLwr = part._AddComponent(Folder.Detail(op, lsp_usp.ToLower() + op), "Entire Part", lsp_usp + op, int.Parse(op));

                //constrain component
                var opPart = Globals.FindOrLoadPart(Folder.StripControl);

                var opXLocationName = "Op" + op + "XLocation";
                var opYLocationName = "Op" + op + "YLocation";
                // Op 010 reads a transfer-specific Z expression; every other op uses a name like
                // "Op020WorkZLocation".
                var opZLocationName = op == "010" ? "Op010WorkZLocationTransfer" : ("Op" + op + "WorkZLocation");

                // Each link is made only when the expression is missing, so reruns and ops that
                // share names do not link it twice.
                if(!part._HasExpression(opXLocationName))
                    part._LinkInterpartExpressions(opPart, opXLocationName);
                if (!part._HasExpression(opYLocationName))
                    part._LinkInterpartExpressions(opPart, opYLocationName);
                if (!part._HasExpression(opZLocationName))
                    part._LinkInterpartExpressions(opPart, opZLocationName);

                // Each datum plane of the component is held at a distance from the matching holder
                // plane: the YZ plane by the X expression, the XZ plane by the Y expression and
                // the XY plane by the Z expression.
                Extensions.ConstrainDistance(componentUprLwr, componentUprLwr._DatumPlaneYZ0(), part._DatumPlaneYZ0(), opXLocationName);
                Extensions.ConstrainDistance(componentUprLwr, componentUprLwr._DatumPlaneXZ0(), part._DatumPlaneXZ0(), opYLocationName);
                Extensions.ConstrainDistance(componentUprLwr, componentUprLwr._DatumPlaneXY0(), part._DatumPlaneXY0(), opZLocationName);

                componentUprLwr._ReferenceSet("BODY");

                refsetBody.AddObjectsToReferenceSet(new NXOpen.NXObject[] { componentUprLwr });

                // Makes the layer chosen for this op's component selectable.
                Globals._DisplayPart.Layers.SetState(int.Parse(op), NXOpen.Layer.State.Selectable);
            }

            // This side test compares with Lower, while the names above test for the zero value.
            var shoeLayer = _assemblyUprLwr == Constants.AssemblyUprLwr.Lower ? 1 : 101;

            // The shoe detail comes from shoeOp's folder, not from any op in ops.
            var shoeComponent = part._AddComponent(Folder.Detail(shoeOp, lsh_ush.ToLower()), "Entire Part", lsh_ush, shoeLayer);
            part._Align(shoeComponent);
            shoeComponent._ReferenceSet("BODY");

            refsetBody.AddObjectsToReferenceSet(new NXOpen.NXObject[] { shoeComponent });

            var stripComponent = part._AddComponent(Folder.Strip("900"), "Entire Part", "STRIP", 200);
            // The strip-control link is made after the strip component is added and before it is
            // aligned.
            Extensions.LinkWithStripControl1(part);
            part._Align(stripComponent);
            stripComponent._ReferenceSet("ALL_WITH_PRESSES");

            Globals._DisplayPart.ModelingViews.WorkView.Fit();

            Globals._DisplayPart._Save();
        }

        /// <summary>
        /// opString and shoeKey are appended unquoted, and the ops follow as one quoted,
        /// space-joined argument.
        /// </summary>
        public static Process CreateTransferHolder000WithProcess(IGFolder Folder, string opString, string shoeKey, string[] ops)
        {
            var opString2 = ops.Aggregate("", (current, op) => current + (op + " ")).TrimEnd(' ');
            return new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = @"C:\Program Files\Siemens\NX 11.0\NXBIN\run_managed.exe",
                    Arguments =
                        @"""" + Assembly.GetExecutingAssembly().Location
                        + @""" CreateTransferHolder000 """+Folder.JobFolder+@""""
                        +@" "+opString
                        +@" "+shoeKey
                        + @" """+opString2+@"""",
                }
            };
        }

        public static void CreateTransferHolder000(IGFolder Folder, string opString)
        {
            // For opString "0102" and customer 1234, this gives "<900 folder>\1234-0102-000.prt".
            var fileName = Folder.FolderOp("900") + System.IO.Path.DirectorySeparatorChar + Folder.CustomerNumber + "-" + opString+ @"-000.prt";
            var dir = fileName._Directory();

            // CreateDirectory does nothing when the folder already exists.
            System.IO.Directory.CreateDirectory(dir);

            if(!System.IO.File.Exists(fileName))
                System.IO.File.Copy(@"G:\0Library\SeedFiles\Components\seed-base.prt", fileName);

            var holder = Globals.FindOrLoadPart(fileName);
            Globals._DisplayPart = holder;

            Extensions.LinkWithStripControl1(holder);

            var opPart = Globals.FindOrLoadPart(Folder.StripControl);

            try
            {
                // Only top-level files named like "1234-Press-020-Assembly" are constrained, each
                // with its opNum. Any exception, such as a missing layout folder or a failure
                // inside ConstrainPress1, is printed and ends the scan, but the build continues.
                var files = System.IO.Directory.GetFiles(Folder.LayoutFolder, "*.prt", System.IO.SearchOption.TopDirectoryOnly);

                foreach (var file in files)
                {
                    var assemblyAbsoluteFileName = file;

                    var assemblyFileName = assemblyAbsoluteFileName._FileLeaf();

                    var match = Regex.Match(assemblyFileName, @"^(?<customerNum>\d+)-Press-(?<opNum>\d+)-Assembly$");

                    if (!match.Success)
                    {
                        continue;
                    }

                    var opNum = match.Groups["opNum"].Value;

                    //create expressions and constraints
                    Extensions.ConstrainPress1(holder, Folder, assemblyAbsoluteFileName, opNum);
                }
            }
            catch (Exception exception)
            {
                exception._PrintException();
            }

            var holderComponent = holder._AddComponent(Folder.Strip("900"), "Entire Part", "STRIP", 200);
            holder._Align(holderComponent);
            holderComponent._ReferenceSet("ALL_WITH_PRESSES");

            var holderFileNameDirectory = dir;

            if (holderFileNameDirectory == null)
                throw new InvalidOperationException("Bad directory.");

            // Only holder files whose opNum equals opString are added; for "0102" these are the
            // -lwr part on layer 1 and the -upr part on layer 101.
            foreach (var file in System.IO.Directory.GetFiles(holderFileNameDirectory))
            {
                var customerNumberOpNumShoe = file._FileLeaf();

                var match = Regex.Match(customerNumberOpNumShoe, AssemblyHolderRegex);
                if (!match.Success)
                {
                    continue;
                }

                //add holder components

                var shoe = match.Groups["assembly"].Value;
                var opNum = match.Groups["opNum"].Value;

                if (opString != opNum) continue;


                var shoeLayer = shoe.ToLower() == "lwr" ? 1 : 101;
                // The path is rebuilt from the job's customer number rather than taken from the
                // scanned file name.
                var holderFileName = Folder.FolderOp("900") + System.IO.Path.DirectorySeparatorChar + Folder.CustomerNumber + "-" + opNum + "-" + shoe + ".prt";

                var holderComponent2 = holder._AddComponent(holderFileName, "Entire Part", shoe.ToUpper() + opNum, shoeLayer);
                holder._Align(holderComponent2);
                holderComponent2._ReferenceSet("BODY");
            }


            var stripControlComponent = holder._AddComponent(@"G:\0Library\SeedFiles\Layout\XXXX-strip-control.prt");
            // As in CreateTransferOp000, the seed strip-control is replaced by the job's strip
            // control and then deleted.
            stripControlComponent._ReplacePart(Folder.StripControl, replaceAllOccurrences: true);

            //get rid of intermediate component
            NXObject.Delete(stripControlComponent);

            //set layer states
            holder.Layers.SetState(1, NXOpen.Layer.State.WorkLayer);
            holder.Layers.SetState(101, NXOpen.Layer.State.Selectable);

            holder.ModelingViews.WorkView.Fit();

            holder._Save();
        }

        /// <summary>
        /// Builds the top 900 assembly. Unlike CreateTransferHolder000, it adds every holder file
        /// in the folder regardless of op, and it adds the press assemblies and the strip.
        /// </summary>
        public static void CreateTransfer900(IGFolder Folder)
        {
            var fileName = Folder.Detail("900", "000");
            if (!System.IO.File.Exists(fileName))
                System.IO.File.Copy(@"G:\0Library\SeedFiles\Components\seed-base.prt", fileName);

            var holder = Globals.FindOrLoadPart(fileName);
            Extensions.LinkWithStripControl1(holder);

            Globals._DisplayPart = holder;

            // GetDirectoryName returns null for a root path, which would leave nothing to scan.
            var holderFileNameDirectory = System.IO.Path.GetDirectoryName(fileName);

            if (holderFileNameDirectory == null)
                throw new InvalidOperationException("Bad directory.");

            foreach (var file in System.IO.Directory.GetFiles(holderFileNameDirectory))
            {
                var customerNumberOpNumShoe = file._FileLeaf();

                var match = Regex.Match(customerNumberOpNumShoe, AssemblyHolderRegex);
                if (!match.Success)
                {
                    continue;
                }

                var shoe = match.Groups["assembly"].Value;
                var opNum = match.Groups["opNum"].Value;

                //add holder components

                var shoeLayer = shoe.ToLower() == "lwr" ? 1 : 101;
                // Each holder goes on layer 1 for lwr and 101 for upr and is named, for example,
                // "UPR0102".
                var holderComponent = holder._AddComponent(Folder.FolderOp("900") + "\\" + Folder.CustomerNumber + "-" + opNum + "-" + shoe + ".prt", "MATE", shoe.ToUpper()+opNum, shoeLayer);
                holder._Align(holderComponent);
                holderComponent._ReferenceSet("BODY");
            }

            try
            {
                // As in CreateTransferHolder000, an exception ends the press scan but does not
                // stop the build.
                var files = System.IO.Directory.GetFiles(Folder.LayoutFolder, "*.prt", System.IO.SearchOption.TopDirectoryOnly);

                foreach (var file in files)
                {
                    var assemblyAbsoluteFileName = file;

                    var assemblyFileName = assemblyAbsoluteFileName._FileLeaf();

                    var match = Regex.Match(assemblyFileName, @"^(?<customerNum>\d+)-Press-(?<opNum>\d+)-Assembly$");

                    if (!match.Success)
                    {
                        continue;
                    }

                    var opNum = match.Groups["opNum"].Value;

                    //create expressions and constraints
                    Extensions.ConstrainPress1(holder, Folder, assemblyAbsoluteFileName, opNum);
                }
            }
            catch (Exception exception)
            {
                exception._PrintException();
            }


            // Here the strip goes on layer 1, the work layer, rather than the layer 200 that the
            // other builders use.
            var holderComponent2 = holder._AddComponent(Folder.Strip("900"), "MATE", "STRIP", 1);
            holder._Align(holderComponent2);
            holderComponent2._ReferenceSet("ALL_WITH_PRESSES");

            var stripControlComponent = holder._AddComponent(@"G:\0Library\SeedFiles\Layout\XXXX-strip-control.prt");
            stripControlComponent._ReplacePart(Folder.StripControl, replaceAllOccurrences: true);
            //get rid of intermediate component
            NXObject.Delete(stripControlComponent);

            //set layer states
            holder.Layers.SetState(1, NXOpen.Layer.State.WorkLayer);
            holder.Layers.SetState(101, NXOpen.Layer.State.Selectable);
            // Layers 101 and 254 are made selectable in addition to work layer 1.
            holder.Layers.SetState(254, NXOpen.Layer.State.Selectable);

            holder.ModelingViews.WorkView.Fit();
            holder._Save();
        }

        /// <summary>
        /// Assembles op's 000 part from that op's upper shoe on layer 101 and lower shoe on layer
        /// 1. Both are aligned only after both have been added, and both show their BODY reference
        /// sets.
        /// </summary>
        public static void CreateTransferShoe(IGFolder Folder, string op)
        {
            var fileName = Folder.Detail(op, "000");
            if (!System.IO.File.Exists(fileName))
                System.IO.File.Copy(@"G:\0Library\SeedFiles\Components\seed-base.prt", fileName);

            Globals._DisplayPart = Globals.FindOrLoadPart(fileName);

            //add ush
            var uspComponent = Globals._DisplayPart._AddComponent(Folder.Detail(op, "ush"), "Entire Part", "USH", 101);
            //add lsh
            var lspComponent = Globals._DisplayPart._AddComponent(Folder.Detail(op, "lsh"), "Entire Part", "LSH", 1);

            Globals._DisplayPart._Align(uspComponent);
            Globals._DisplayPart._Align(lspComponent);

            uspComponent._ReferenceSet("BODY");
            lspComponent._ReferenceSet("BODY");

            Globals._DisplayPart.ModelingViews.WorkView.Fit();
            Globals._DisplayPart._Save();
        }
    }
}
