/*
 * Copies each selected component whose part lies outside the work part's job folder into a new,
 * uniquely named detail part, after stripping content from the source part. For each component,
 * the source part is displayed inside a DisplayReset scope. Unrelated parts from that component's
 * job folder are closed, and the extract-face features, layer-230 notes and two named sheets are
 * deleted. A make-unique commit then copies the component to the next detail path and renames the
 * new child. Errors are caught per component, so one failure does not stop the others.
 */
using System;
using System.IO;
using System.Linq;
using TalvaZa.Attributes;
using TalvaZa.Extensions;
using TalvaZa.JobFolders;
using TalvaZa.Ui;
using TalvaZa.Utilities;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Drawings;
using NXOpen.Features;
using static NXOpen.Update;
using Snap;
using Snap.NX;
using Component = NXOpen.Assemblies.Component;
using ExtractFace = NXOpen.Features.ExtractFace;


namespace TalvaZa.UFuncs.CopyPasteCleanup
{
    [UFunc("CopyPasteCleanup")]
    public class Program : UFunc
    {
        #region Singleton

        [Singleton]
        public static Program StaticInstance { get; } = new Program();

        /// <summary>
        /// The base class gets no arguments. Raising ExecuteUFunc on StaticInstance runs the same
        /// routine as the static entry point.
        /// </summary>
        public Program() : base(Array.Empty<string>())
        {
            ExecuteUFunc += (sender, args) => Execute1();
        }

        #endregion

        [UFuncEntry]
        public static void Execute1()
        {
            // This is declared before the try, so it is disposed on every exit path, including the
            // early return on an empty selection.
            using var _ = new DefaultUpdateFailureReset();
            try
            {
                Snap.Globals.SetUndoMark(Snap.Globals.MarkVisibility.Visible, "Isolate Component");
                // The job folder is read from the work part before the loop reassigns the work
                // part.
                var jobFolder = GFolder.CreateOrNull(Globals._WorkPart);
                Globals.TheSession.UpdateManager.SetDefaultUpdateFailureAction((FailureOption)5);
                var components = Ui.Selection.SelectComponents();
                if (components.Length == 0) return;
                foreach (var comp in components)
                {
                    try
                    {
                        if (comp.IsSuppressed)
                        {
                            continue;
                        }

                        // Components without a loaded NXOpen.Part prototype are skipped, because
                        // the cleanup below edits that part directly.
                        if (comp.Prototype is not NXOpen.Part displayPart) continue;
                        if (displayPart.FullPath.StartsWith(jobFolder.JobFolder))
                        {
                            continue;
                        }

                        NXOpen.Part copiedPart;
                        Component copiedComponent;
                        string nextDetailPath;
                        Snap.NX.NXObject[] nxObjects;
                        Snap.NX.NXObject[] nxObjects2;
                        Snap.NX.NXObject[] nxObjects3;
                        using (new DisplayReset())
                        {
                            Globals._DisplayPart = displayPart;
                            Globals._WorkPart = Globals._DisplayPart;
                            var copiedComponentsJobFolder = GFolder.CreateOrNull(comp._Prototype());
                            // Only parts under the component's own job folder whose leaf name
                            // matches no selected component's display name are closed. Parts for
                            // the other selected components stay loaded for later iterations.
                            var partsToClose = Globals.TheSession.Parts.ToArray().Where(part =>
                                part.FullPath.StartsWith(copiedComponentsJobFolder.JobFolder))
                                .Where(part => components.All(tempComponent => tempComponent.DisplayName != part.Leaf))
                                .ToArray();
                            if (partsToClose.Length > 0)
                            {
                                for (var index = 0; index < partsToClose.Length; index++)
                                {
                                    var part = partsToClose[index];
                                    Globals.TheUFSession.Ui.SetPrompt(
                                        $"{index + 1} of {partsToClose.Length}. Closing {part.Leaf}.");
                                    // Only the part itself is closed, not its tree. It is closed
                                    // even if modified, so its unsaved edits are discarded.
                                    part.Close(BasePart.CloseWholeTree.False, BasePart.CloseModified.CloseModified,
                                        null);
                                }
                            }

                            // Extract features of type EXTRACT_BODY are kept. Every other
                            // extract-face feature is deleted through Snap wrappers of its tag.
                            nxObjects = displayPart.Features.OfType<ExtractFace>()
                                .Where(face => face.FeatureType != "EXTRACT_BODY")
                                .Select(face => Snap.NX.NXObject.Wrap(face.Tag)).ToArray();
                            Snap.NX.NXObject.Delete(nxObjects);
                            nxObjects2 = Globals._DisplayPart.Layers.GetAllObjectsOnLayer(230)
                                .OfType<NXOpen.Annotations.Note>().Select(note => Snap.NX.NXObject.Wrap(note.Tag)).ToArray();
                            Snap.NX.NXObject.Delete(nxObjects2);
                            nxObjects3 = Globals._DisplayPart.DrawingSheets.ToArray().Where(sheet =>
                                    sheet.Name is "4-VIEW" or "BURNOUT")
                                .Select(sheet => Snap.NX.NXObject.Wrap(sheet.Tag)).ToArray();
                            Snap.NX.NXObject.Delete(nxObjects3);
                        }

                        // This step runs after the DisplayReset scope, so it reads whatever
                        // display part that scope leaves. The file name without its extension is
                        // the display name searched for below.
                        nextDetailPath = Detail.GetNextDetailNumber(Globals._DisplayPart);
                        var newDisplayName = Path.GetFileNameWithoutExtension(nextDetailPath);
                        var makeUniquePartBuilder = Globals._DisplayPart.AssemblyManager.CreateMakeUniquePartBuilder();
                        makeUniquePartBuilder.SelectedComponents.Add(comp);
                        // The part is looked up by the component's display name. It is given the
                        // target path before Commit creates the copy.
                        copiedPart =
                            (NXOpen.Part)Globals.TheSession.Parts.FindObject(comp.DisplayName);
                        copiedPart.SetMakeUniqueName(nextDetailPath);
                        try
                        {
                            makeUniquePartBuilder.Commit();
                        }
                        finally
                        {
                            // Destroy is in finally, so the builder is released even when Commit
                            // throws.
                            makeUniquePartBuilder.Destroy();
                        }
                        // Only direct children of the root are searched. Single throws if no
                        // child, or more than one, has the new name, and the per-component catch
                        // handles that.
                        copiedComponent = Globals._DisplayPart._RootComponent()
                            .GetChildren()
                            .Single(tempComponent => tempComponent.DisplayName == newDisplayName);
                        var newDetailNumber = Extension._AskDetailNumber(newDisplayName);
                        copiedComponent.SetName(newDetailNumber);
                    }
                    catch (Exception error)
                    {
                        // The component's display name is included in the report, and the loop
                        // continues with the next component.
                        error._PrintException(comp.DisplayName);
                    }
                }
            }
            catch (Exception error)
            {
                error._PrintException();
            }
        }
    }
}
