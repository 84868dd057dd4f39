/*
 * Lets the user pick an NX part file, opens it as the display part using search directories built
 * from its job folder, opens its assembly components, and then opens any components still unloaded
 * by matching their names to .prt files on disk. Execute1 runs these steps in order: LoadMain sets
 * the session load options and opens the part, LoadComponentAssembly opens the root's components,
 * and LoadFromDirectory searches the job folder and then the library folder. Execute1 restores the
 * session's update failure action in a finally block, and LoadFromDirectory does the same for the
 * component load method.
 */
using TalvaZa.Attributes;
using TalvaZa.Equality;
using TalvaZa.Extensions;
using TalvaZa.JobFolders;
using TalvaZa.Utilities;
using NXOpen;
using NXOpen.Assemblies;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TalvaZa.UFuncs.JobLoader
{
    using RegEx = System.Text.RegularExpressions.Regex;

    [Revision("10.1", "Revision Log Created for NX 1919.")]
    [RevisionEntry("10", "2021", "02", "17")]
    [RevisionLog("JobLoader")]
    [UFunc("JobLoader")]
    public class Program : UFunc
    {
        [Singleton]
        public static Program StaticInstance { get; } = new Program();

        /// <summary>
        /// Running the UFunc raises ExecuteUFunc, which calls Execute1; each constructed instance
        /// adds its own handler.
        /// </summary>
        public Program() : base() => ExecuteUFunc += (sender, args) => Execute1();

        public static void Execute1()
        {
            StopWatch.Start();
            // The current failure action is saved and AcceptAll is set, so update failures do not
            // stop the load; the finally block puts the saved value back.
            var defaultAction = Globals.TheSession.UpdateManager.GetDefaultUpdateFailureAction();
            Globals.TheSession.UpdateManager.SetDefaultUpdateFailureAction(NXOpen.Update.FailureOption.AcceptAll);
            try
            {
                var openFileDialog = new System.Windows.Forms.OpenFileDialog
                {
                    InitialDirectory = "G:\\",
                    Multiselect = false
                };
                openFileDialog.ShowDialog();
                // A cancelled dialog returns here, but the finally block still restores the
                // failure action and prints the elapsed time.
                if (openFileDialog.FileNames == null || openFileDialog.FileNames.Length < 1) return;

                var jobPath = openFileDialog.FileName;

                var folder = GFolder.CreateOrNull(jobPath);
                // LoadMain runs only when Globals.IsStringLoaded reports the path as not loaded;
                // otherwise the later steps work on the current display part.
                if (!Globals.IsStringLoaded(jobPath))
                    LoadMain(jobPath);

                // This call runs three times, and each pass asks NX to open the root component's
                // children again.
                LoadComponentAssembly();
                LoadComponentAssembly();
                LoadComponentAssembly();

                // The job folder is searched first without a report, then the library with one;
                // anything opened in the first pass is skipped in the second by the IsLoaded
                // check.
                LoadFromDirectory(folder.JobFolder, false);
                LoadFromDirectory("G:\\0Library", true);
            }
            catch (Exception ex)
            {
                // Any exception stops the remaining steps and is printed.
                ex._PrintException();
            }

            finally
            {
                Globals.TheSession.UpdateManager
                    .SetDefaultUpdateFailureAction(defaultAction);

                StopWatch.Stop();
                Snap.InfoWindow.WriteLine(StopWatch.GetTime());
            }
        }

        public static void LoadFromDirectory(string directory, bool printResults)
        {
            // The session's component load method is switched to FromDirectory for these opens and
            // restored in the finally block.
            var defaultLoadMethod = Globals.TheSession.Parts.LoadOptions.ComponentLoadMethod;
            Globals.TheSession.Parts.LoadOptions.ComponentLoadMethod = NXOpen.LoadOptions.LoadMethod.FromDirectory;
            try
            {
                // This collects every .prt path under the directory, recursively; a missing
                // directory throws and is caught below.
                var files = Directory.GetFiles(directory, "*.prt", SearchOption.AllDirectories);
                // Descendants are de-duplicated by display name, so each name is tried only once.
                var components = Globals._DisplayPart._RootComponent()._Descendants(true, false, true)
                    .Distinct(new EqualityDisplayName()).ToArray();

                var loadedParts = new List<Component>();
                var notLoadedParts = new List<Component>();
                var fileDuplicate = new List<Component>();

                int partsLoadedCount = 0;

                foreach (var component in components)
                {
                    // The counter is incremented after it is formatted, so the first prompt reads,
                    // for example, "(0,25)".
                    Globals.Prompt($"Loading: {component.DisplayName}({partsLoadedCount++},{components.Length})");

                    var displayName = component.DisplayName;
                    // A non-zero result from IsLoaded means the part is already in session, so it
                    // is skipped.
                    if (Globals.TheUFSession.Part.IsLoaded(displayName) != 0) continue;

                    // Matching is exact on the file name without extension; component "123-45"
                    // matches ".../sub/123-45.prt" in any subfolder.
                    var filePaths = files.Where(path => Path.GetFileNameWithoutExtension(path) == displayName).ToArray();

                    // With no match the component is recorded as unloaded; with exactly one it is
                    // opened; with several it is recorded as ambiguous and not opened.
                    switch (filePaths.Length)
                    {
                        case 0:
                            notLoadedParts.Add(component);
                            break;
                        case 1:
                            Globals.TheSession.Parts.Open(filePaths[0], out var status);
                            // The load status is disposed without being inspected.
                            status.Dispose();
                            loadedParts.Add(component);
                            break;
                        default:
                            fileDuplicate.Add(component);
                            break;
                    }
                }

                if (!printResults) return;

                if (loadedParts.Count != 0)
                    Snap.InfoWindow.WriteLine("      Loaded Parts: " + loadedParts.Count);

                if (notLoadedParts.Count != 0)
                {
                    Snap.InfoWindow.WriteLine("    Unloaded Parts: " + notLoadedParts.Count);
                    notLoadedParts.ForEach(component => Snap.InfoWindow.WriteLine(component.DisplayName));
                }

                // Ambiguous components are only counted, not listed by name.
                if (fileDuplicate.Count != 0)
                    Snap.InfoWindow.WriteLine("More Than One File: " + fileDuplicate.Count);
            }
            catch (Exception ex)
            {
                ex._PrintException();
            }
            finally
            {
                Globals.TheSession.Parts.LoadOptions.ComponentLoadMethod = defaultLoadMethod;
            }
        }

        private static void LoadMain(string partPath)
        {
            // Execute1 catches this exception and prints it.
            if (!File.Exists(partPath))
                throw new FileNotFoundException("File doesn't exist.", partPath);

            var folder = GFolder.CreateOrNull(partPath);
            var session = Globals.TheSession;

            session.Parts.LoadOptions.LoadLatest = false;
            session.Parts.LoadOptions.ComponentLoadMethod = NXOpen.LoadOptions.LoadMethod.SearchDirectories;

            // Each tuple pairs a directory with the flag handed to SetSearchDirectories, which
            // tells NX whether to search its subdirectories too.
            var folders = new List<Tuple<string, bool>>
            {
                new Tuple<string, bool>(folder.SimulationFolder,true),
                new Tuple<string, bool>(folder.GrippersFolder,true),
                new Tuple<string, bool>(folder.MathDataFolder,true),
                new Tuple<string, bool>(folder.LayoutFolder,  false),
                new Tuple<string, bool>("G:\\0Library", true),
            };

            var jobDirectories = Directory.GetDirectories(folder.JobFolder, "*", SearchOption.TopDirectoryOnly);
            foreach (var dir in jobDirectories)
            {
                var directoryName = Path.GetFileNameWithoutExtension(dir);
                if (dir is null) continue;

                // Only directories named with the customer number, a hyphen and digits are added;
                // with CustomerNumber 1234, "1234-7 Fixture" matches and is searched without
                // subdirectories.
                if (RegEx.IsMatch(directoryName, $"^{folder.CustomerNumber}-[0-9]+"))
                    folders.Add(new Tuple<string, bool>(dir, false));
            }

            // Both arrays are reversed together so names and flags stay paired; the
            // customer-number directories come first and the simulation folder last.
            session.Parts.LoadOptions.SetSearchDirectories(
                folders.Select(tuple => tuple.Item1).Reverse().ToArray(),
                folders.Select(tuple => tuple.Item2).Reverse().ToArray());

            session.Parts.LoadOptions.ComponentsToLoad = NXOpen.LoadOptions.LoadComponents.All;

            session.Parts.LoadOptions.UsePartialLoading = false;
            session.Parts.LoadOptions.UseLightweightRepresentations = false;
            session.Parts.LoadOptions.SetInterpartData(true, NXOpen.LoadOptions.Parent.ImmediateParent);

            session.Parts.LoadOptions.AllowSubstitution = true;
            session.Parts.LoadOptions.GenerateMissingPartFamilyMembers = true;
            session.Parts.LoadOptions.AbortOnFailure = false;
            session.Parts.LoadOptions.OptionUpdateSubsetOnLoad = NXOpen.LoadOptions.UpdateSubsetOnLoad.FullyLoad;
            // Reference sets are tried in the listed order.
            session.Parts.LoadOptions.SetDefaultReferenceSets(new[] { "As Saved", "Use Model", "Entire Part", "Empty" });
            session.Parts.LoadOptions.ReferenceSetOverride = false;

            session.Parts.LoadOptions.SetBookmarkComponentsToLoad(true, false, NXOpen.LoadOptions.BookmarkComponents.VisibleComponents);
            session.Parts.LoadOptions.BookmarkRefsetLoadBehavior = NXOpen.LoadOptions.BookmarkRefsets.Ignore;

            // OpenBaseDisplay makes this part the display part, which LoadComponentAssembly and
            // LoadFromDirectory then walk.
            session.Parts.OpenBaseDisplay(partPath, out var loadStatus);
            loadStatus.Dispose();
        }

        private static void LoadComponentAssembly()
        {
            // The method returns quietly when there is no root component or component assembly.
            if (Snap.Globals.DisplayPart.RootComponent == null) return;
            if (Snap.Globals.DisplayPart.NXOpenPart.ComponentAssembly == null) return;
            if (Snap.Globals.DisplayPart.NXOpenPart.ComponentAssembly.RootComponent == null) return;

            // The using declaration disposes the returned status when the method ends, and the out
            // value is discarded.
            using var status = Snap.Globals.DisplayPart.NXOpenPart.ComponentAssembly
              .OpenComponents(ComponentAssembly.OpenOption.Immediately,
              new Component[] { Snap.Globals.DisplayPart.RootComponent },
              out var _);
        }
    }
}
