/*
 * Lets the user pick a part file inside a job folder, opens it as the display part, and then opens
 * the files that back its components. It searches the folder's op, simulation, math data, grippers
 * and layout folders plus two shared library trees for .prt files. It matches those files by name
 * against the assembly's unsuppressed components and opens each match that is not already loaded.
 * The session's default update failure action is switched to roll back for the run and restored
 * before each early return and in the catch. Missing matches, duplicate names and already-loaded
 * parts are reported to the info window, followed by the elapsed time.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

using TalvaZa.UFuncs;

using NXOpen;
using NXOpen.Utilities;
using NXOpen.Assemblies;
using NXOpenUI;
using System.Windows.Forms;

using TalvaZa.Extensions;
using static TalvaZa.Globals;

using Snap;

using Snap.NX;

using Attr = TalvaZa.Attributes;
using TalvaZa.JobFolders;
using TalvaZa.Utilities;

namespace TalvaZa.UFuncs.OpenNXAssembly
{
    [Attr.UFunc("OpenNXAssembly")]
    [Attr.RevisionLog("OpenNXAssembly")]
    [Attr.RevisionEntry("10", "2021", "02", "17")]
    [Attr.Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program : UFunc
    {
        [Attr.Singleton]
        public static Program StaticInstance { get; } = new Program();

        public Program() : base()
        {
            // Running the UFunc raises ExecuteUFunc, which this handler routes to Execute1.
            this.ExecuteUFunc += (object sender, EventArgs args) => Execute1();
        }

        /// <summary>
        /// The dialog's return value is not checked, so a cancel is detected through an empty
        /// FileNames array, which yields null.
        /// </summary>
        private static string GetPathToOpen()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog()
            {
                InitialDirectory = @"G:\WELVANIX",
                Multiselect = false,
            };
            using (OpenFileDialog dialog = openFileDialog)
            {
                dialog.ShowDialog();
                if (dialog.FileNames == null || dialog.FileNames.Length < 1)
                    return null;
                return dialog.FileName;
            }
        }

        public static void Execute1()
        {
            // The current failure action is kept so it can be put back, since the rollback setting
            // would otherwise stay on for the rest of the session.
            NXOpen.Update.FailureOption updateFailureOption = TheSession.UpdateManager.GetDefaultUpdateFailureAction();
            TheSession.UpdateManager.SetDefaultUpdateFailureAction(NXOpen.Update.FailureOption.RollBack);

            string path = GetPathToOpen();

            if (path == null)
            {
                TheSession.UpdateManager.SetDefaultUpdateFailureAction(updateFailureOption);
                return;
            }

            // A null result means the path is not inside a job folder, and the run stops before
            // anything is opened.
            IGFolder folder = GFolder.CreateOrNull(path);
            if (folder == null)
            {
                InfoWindow.WriteLine($"The selected file path \"{path}\" does not reside within a Job Folder.");
                TheSession.UpdateManager.SetDefaultUpdateFailureAction(updateFailureOption);
                return;
            }

            StopWatch.Start();
            try
            {
                PartLoadStatus status = default;
                // Components are resolved from the assembly's directory, and all of them are
                // requested at open time, before the folder search below.
                TheSession.Parts.LoadOptions.ComponentLoadMethod = LoadOptions.LoadMethod.FromDirectory;
                TheSession.Parts.LoadOptions.ComponentsToLoad = NXOpen.LoadOptions.LoadComponents.All;
                TheSession.Parts.OpenDisplay(path, out status);
                status.Dispose();


                // found maps a file name without extension to the first path accepted for it.
                // paths removes only exact duplicate path strings.
                Dictionary<string, string> found = new Dictionary<string, string>();
                HashSet<string> paths = new HashSet<string>();

                // Each source is searched inside its own try, so a missing or unreadable folder is
                // only reported and the remaining sources are still searched.
                try
                {
                    // Op folders are scanned only at their top level, while the simulation, math
                    // data, grippers and library trees below are searched recursively.
                    foreach (string opFolder in folder._OpFolders())
                    {
                        try
                        {
                            foreach (string filePath in Directory.GetFiles(opFolder, "*.prt", SearchOption.TopDirectoryOnly))
                                paths.Add(filePath);
                        }
                        catch (Exception ex2)
                        {
                            ex2._PrintException();
                        }
                    }
                }
                catch (Exception ex1)
                {
                    ex1._PrintException();
                }

                try
                {
                    foreach (string filePath in Directory.GetFiles(folder.SimulationFolder, "*.prt", SearchOption.AllDirectories))
                        paths.Add(filePath);
                }
                catch (Exception ex3)
                {
                    ex3._PrintException();
                }

                try
                {
                    foreach (string filePath in Directory.GetFiles(folder.MathDataFolder, "*.prt", SearchOption.AllDirectories))
                        paths.Add(filePath);
                }
                catch (Exception ex4)
                {
                    ex4._PrintException();
                }

                try
                {
                    foreach (string filePath in Directory.GetFiles(folder.GrippersFolder, "*.prt", SearchOption.AllDirectories))
                        paths.Add(filePath);
                }
                catch (Exception ex5)
                {
                    ex5._PrintException();
                }

                try
                {
                    foreach (string filePath in Directory.GetFiles(folder.LayoutFolder, "*.prt", SearchOption.TopDirectoryOnly))
                        paths.Add(filePath);
                }
                catch (Exception ex4)
                {
                    ex4._PrintException();
                }

                try
                {
                    foreach (string filePath in Directory.GetFiles(@"G:\0Library", "*.prt", SearchOption.AllDirectories))
                        paths.Add(filePath);
                }
                catch (Exception ex4)
                {
                    ex4._PrintException();
                }

                try
                {
                    foreach (string filePath in Directory.GetFiles(@"G:\0Press", "*.prt", SearchOption.AllDirectories))
                        paths.Add(filePath);
                }
                catch (Exception ex4)
                {
                    ex4._PrintException();
                }


                // Parent != null drops the root itself, and suppressed components are left out, so
                // only names of active descendants are looked for.
                HashSet<string> assyNames = new HashSet<string>(_DisplayPart._RootComponent()._DescendantsAll().Where(descendant => descendant.Parent != null).Where(descendant => !descendant.IsSuppressed).Select(descendant => descendant.DisplayName));

                foreach (string path2 in paths)
                {
                    // The key is the file name without extension, so "x\abc.prt" is compared as
                    // "abc" against component display names.
                    string key = Path.GetFileNameWithoutExtension(path2);

                    if (!assyNames.Contains(key))
                        continue;

                    // A HashSet does not guarantee enumeration order, so when two folders hold the
                    // same name, which path wins is not set by the search order above.
                    if (found.ContainsKey(key))
                    {
                        InfoWindow.WriteLine($"Already found {key} with value {found[key]}. Ignoring {path2}.");
                        continue;
                    }

                    found.Add(key, path2);
                }

                foreach (string key in assyNames)
                {
                    // Every component name without a matching file is reported, and the loop
                    // carries on with the next name.
                    if (!found.ContainsKey(key))
                    {
                        InfoWindow.WriteLine($"Could not find key: \"{key}\".");
                        continue;
                    }

                    if (IsStringLoaded(key))
                    {
                        InfoWindow.WriteLine($"The part \"{key}\" is already loaded.");
                        continue;
                    }

                    // The file is opened into the session without becoming the display part, which
                    // stays the assembly opened above.
                    TheSession.Parts.Open(found[key], out status);
                    status.Dispose();
                }



                // The original failure action is restored before Globals.Update, so that update
                // runs under the user's own setting.
                TheSession.UpdateManager.SetDefaultUpdateFailureAction(updateFailureOption);

                Globals.Update();


            }
            catch (Exception ex6)
            {
                // Restoring here covers exceptions thrown before the restore in the try block.
                TheSession.UpdateManager.SetDefaultUpdateFailureAction(updateFailureOption);
                ex6._PrintException();
            }
            finally
            {
                // The timer is stopped and reported on both success and failure.
                StopWatch.Stop();
                InfoWindow.WriteLine($"Time: {StopWatch.GetTime()}");
            }
        }

    }
}
