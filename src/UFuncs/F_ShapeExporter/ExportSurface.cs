/*
 * Exports curves from layers 211 to 219 of a simulation part into new component parts, one
 * component per layer that has curves. The constructor runs the whole job. It checks that the
 * displayed part's name matches the simulation pattern and asks the user for a number. It then
 * builds one FShape per layer holding curves, and runs three duplicate checks over the whole batch
 * before ExportToSurface creates anything. A failed check prints the clashing names to the info
 * window and throws FShapeException, which the constructor catches silently and ends the run.
 */
using NXOpen;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using InfoWindow = Snap.InfoWindow;

namespace TalvaZa.UFuncs.F_ShapeExporter
{
    class ExportSurface
    {
        /// <summary>
        /// Loaded once per class. It supplies the "SIM_SPECIAL_REGEX" pattern, whose
        /// "CustomerNumber" group prefixes every component name.
        /// </summary>
        private static readonly Utilities.Ucf SimUcf = new Utilities.Ucf(@"U:\nxFiles\UfuncFiles\SimulationControlFile.ucf");
        public ExportSurface()
        {
            // Matches against the displayed part's leaf name, so the run needs the simulation to
            // be displayed; the work part is used from here on.
            Match sim = Regex.Match(Snap.Globals.DisplayPart.NXOpenPart.Leaf, SimUcf.SingleValue("SIM_SPECIAL_REGEX"));
            if (!sim.Success)
            {
                InfoWindow.WriteLine("You must run F-Shape Exporter from a simulation file. ");
                return;
            }
            JobFolders.IGFolder job = JobFolders.GFolder.CreateOrNull(Globals._WorkPart);
            string answer;
            using (var form = new MainForm1())
            {
                form.ShowDialog();
                answer = form.Answer;
            }

            if (string.IsNullOrEmpty(answer)) return;

            // The parse only gates the input. The raw text of answer goes into the names, so input
            // "007" stays "007" rather than becoming 7.
            if (!int.TryParse(answer, out int SimFormNumber)) return;

            // FShapeException means a check has already reported to the info window, so it is
            // swallowed. Any other exception goes to a message box. Shapes exported before a
            // failure in the final loop stay created.
            try
            {
                List<FShape> newFShapes = new List<FShape>();

                // Covers nine layers, 211 to 219 inclusive. Empty layers are skipped, so a lone
                // populated layer such as 219 still produces a component.
                for (int layer = 211; layer < 220; layer++)
                {
                    // Reads every curve in the work part on each pass, then keeps those on the
                    // current layer.
                    Curve[] curvesOnLayer = Snap.Globals.NXOpenWorkPart.Curves.ToArray();
                    List<DisplayableObject> surfaceCurves =
                        curvesOnLayer.Where(curve => curve.Layer == layer)
                            .Cast<DisplayableObject>()
                            .ToList();
                    if (surfaceCurves.Count <= 0) continue;
                    // Example: layer 213 with answer "5" gives "5-3rd-FORM-FSHAPE", and the
                    // component becomes "<CustomerNumber>-5-3rd-FORM-FSHAPE".
                    string refsetName = GetRefsetName(layer, answer);
                    string compName = $"{sim.Groups["CustomerNumber"]}-{refsetName}";
                    newFShapes.Add(new FShape(refsetName, compName, layer, job, surfaceCurves.ToArray()));

                }

                if (newFShapes.Count == 0)
                {
                    InfoWindow.WriteLine("Could not find any curves on layers 211 through 219 in which to export a part.");
                    return;
                }

                // All three checks run before any export, so a clash in any one stops the batch
                // with nothing created.
                CheckForDuplicateComponentNames(newFShapes.ToArray());

                CheckForDuplicateFileNames(newFShapes.ToArray());

                CheckForDuplicateReferenceSetNames(newFShapes.ToArray());

                foreach (FShape surface in newFShapes)
                    ExportToSurface(surface);
            }
            catch (FShapeException) { }
            catch (Exception ex)
            {
                Print(ex.Message);
            }
        }

        /// <summary>
        /// Compares only the display names of the root component's direct children, not deeper
        /// levels.
        /// </summary>
        private static void CheckForDuplicateComponentNames(IEnumerable<FShape> fShapes)
        {
            string[] componentNames = fShapes.Where(shape => Snap.Globals.DisplayPart.RootComponent.Children.Any(child => child.NXOpenComponent.DisplayName == shape.ComponentName)).Select(shape => shape.ComponentName).ToArray();
            if (componentNames.Length == 0) return;

            InfoWindow.WriteLine("Found component(s) under the simulation part already named:");
            InfoWindow.WriteLine("//////////////////////////////");
            foreach (string component in componentNames)
                InfoWindow.WriteLine(component);
            InfoWindow.WriteLine("//////////////////////////////");
            throw new FShapeException();
        }

        /// <summary>
        /// Looks at reference sets of the displayed part.
        /// </summary>
        private static void CheckForDuplicateReferenceSetNames(IEnumerable<FShape> fShapes)
        {
            string[] referenceSetNames = fShapes.Where(shape => Snap.Globals.DisplayPart.NXOpenPart.GetAllReferenceSets().Select(set => set.Name).Any(child => child == shape.ReferenceSetName)).Select(shape => shape.ReferenceSetName).ToArray();
            if (referenceSetNames.Length == 0) return;

            InfoWindow.WriteLine("Found reference set(s) under the simulation part already named:");
            InfoWindow.WriteLine("//////////////////////////////");
            foreach (string referenceSet in referenceSetNames)
                InfoWindow.WriteLine(referenceSet);
            InfoWindow.WriteLine("//////////////////////////////");
            throw new FShapeException();
        }

        /// <summary>
        /// A path is a clash if a file already exists at FullPath in the job's surfaces folder.
        /// </summary>
        private static void CheckForDuplicateFileNames(IEnumerable<FShape> fShapes)
        {
            List<string> pathNames = fShapes.Where(shape => File.Exists(shape.FullPath)).Select(shape => shape.FullPath).ToList();
            if (pathNames.Count <= 0) return;
            InfoWindow.WriteLine("Found existing file(s) in your current job folderWithWelvanixNumber:");
            InfoWindow.WriteLine("//////////////////////////////");
            foreach (string file in pathNames)
                InfoWindow.WriteLine(file);
            InfoWindow.WriteLine("//////////////////////////////");
            throw new FShapeException();
        }

        private static string GetRefsetName(int layer, string simNumber)
        {
            return $"{simNumber}-{GetFormNumberTemp(layer)}-FORM-FSHAPE";
        }

        /// <summary>
        /// Configures a new part file, then commits a new-component builder that moves fshape's
        /// curves into it on their own layer with an absolute origin. Finally it wraps the returned
        /// component in a new work-part reference set carrying fshape.ReferenceSetName.
        /// </summary>
        private static void ExportToSurface(FShape fshape)
        {

            Session s = Session.GetSession();
            FileNew newFile = s.Parts.FileNew();
            // The seed template and units follow the simulation part's units, so a metric
            // simulation gets a metric part.
            if (Snap.Globals.PartUnit == Snap.NX.Unit.Millimeter)
            {
                newFile.TemplateFileName = "seed-part-metric.prt";
                newFile.Units = Part.Units.Millimeters;
            }
            else
            {
                newFile.TemplateFileName = "seed-part-inch.prt";
                newFile.Units = Part.Units.Inches;
            }

            newFile.UseBlankTemplate = false;
            newFile.ApplicationName = "ModelTemplate";
            newFile.RelationType = "";
            newFile.UsesMasterModel = "No";
            newFile.TemplateType = FileNewTemplateType.Item;
            newFile.TemplatePresentationName = "SeedComponent";
            newFile.ItemType = "";
            newFile.Specialization = "";
            newFile.SetCanCreateAltrep(false);
            newFile.NewFileName = fshape.FullPath;
            newFile.MasterFileName = "";
            // Keeps the simulation as the displayed part while components are created.
            newFile.MakeDisplayedPart = false;

            NXOpen.Assemblies.CreateNewComponentBuilder create = Snap.Globals.NXOpenWorkPart.AssemblyManager.CreateNewComponentBuilder();
            create.ObjectForNewComponent.Add(fshape.Curves);

            create.NewComponentName = fshape.ComponentName;
            create.LayerOption = NXOpen.Assemblies.CreateNewComponentBuilder.ComponentLayerOptionType.UserDefined;
            create.LayerNumber = fshape.Layer;
            create.ComponentOrigin = NXOpen.Assemblies.CreateNewComponentBuilder.ComponentOriginType.Absolute;
            create.ReferenceSet = NXOpen.Assemblies.CreateNewComponentBuilder.ComponentReferenceSetType.Other;

            create.NewFile = newFile;

            // Commit returns the new component, which the reference set below needs.
            NXOpen.NXObject gettingsetcomponent = create.Commit();

            create.Destroy();


            ReferenceSet referenceSet = Snap.Globals.NXOpenWorkPart.CreateReferenceSet();

            referenceSet.AddObjectsToReferenceSet(new NXObject[] { gettingsetcomponent });
            referenceSet.SetName(fshape.ReferenceSetName);
        }
        /// <summary>
        /// Uses the third character of the layer's decimal text, so the layer must have at least
        /// three digits. Example: 211 gives "1st" and 214 gives "4th".
        /// </summary>
        static string GetFormNumberTemp(int layer)
        {
            char temp = ((char)layer.ToString().ToCharArray()[2]);

            switch (temp)
            {
                case '1':
                    return "1st";
                case '2':
                    return "2nd";
                case '3':
                    return "3rd";
                default:
                    return temp + "th";
            }
        }

        /// <summary>
        /// Shows s in a modal information box titled "Message".
        /// </summary>
        static void Print(string s)
        {
            UI.GetUI().NXMessageBox.Show("Message", NXMessageBox.DialogType.Information, s);
        }

        /// <summary>
        /// Holds the names, layer and curves for one component; it is built in the scan loop and
        /// read by the checks and the export.
        /// </summary>
        struct FShape
        {
            public string ReferenceSetName { get; }

            public string ComponentName { get; }

            public DisplayableObject[] Curves { get; }

            readonly JobFolders.IGFolder _folder;
            /// <summary>
            /// Recomputed on each read. Example: component "A-5-3rd-FORM-FSHAPE" gives
            /// "&lt;SurfacesFolder&gt;\A-5-3rd-FORM-FSHAPE.prt".
            /// </summary>
            public string FullPath => $"{_folder.SurfacesFolder}\\{ComponentName}.prt";

            public int Layer { get; }

            public FShape(string refsetName, string compName, int layer, JobFolders.IGFolder folder, params DisplayableObject[] objects)
            {
                ReferenceSetName = refsetName;
                ComponentName = compName;
                Curves = objects;
                Layer = layer;
                _folder = folder;
            }
        }
    }
}
