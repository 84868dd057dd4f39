using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TalvaZa.Extensions;
using Xunit;

// One host session per process, as in the host: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TalvaZa.Tests
{
    /// <summary>
    /// Gives a test its own drives: a new folder as DRIVES_ROOT, which the drive stand-in reads on
    /// every call, so G:\..., U:\... and H:\... are folders under it; and a session with no parts.
    /// </summary>
    public abstract class Drives
    {
        protected Drives()
        {
            Root = Path.Combine(Path.GetTempPath(), "drives-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("DRIVES_ROOT", Root);
            NXOpen.Session.GetSession().Parts.CloseAll(NXOpen.BasePart.CloseModified.CloseModified, null);
        }

        protected string Root { get; }

        /// <summary>The folder on this machine that holds a drive path such as G:\ATS.</summary>
        protected string OnDisk(string drivePath) => Path.Combine(Root, drivePath.Replace('\\', '/'));

        /// <summary>A new part, displayed, as the host makes it.</summary>
        protected static NXOpen.Part NewPart(string path) => Globals.TheUFSession._CreateNewPart(path, NXOpen.BasePart.Units.Millimeters);

        /// <summary>
        /// As a designer does: saves the part, in its folder, with its modified components, closes
        /// all parts and opens it again as the display part.
        /// </summary>
        protected NXOpen.Part SaveAndReopen(NXOpen.Part part)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(OnDisk(part.FullPath)));
            part._Save();
            Globals.TheSession.Parts.CloseAll(NXOpen.BasePart.CloseModified.CloseModified, null);
            return Globals.TheSession.Parts.OpenDisplay(part.FullPath, out _);
        }

        /// <summary>Runs a command as Program does once the licence is checked.</summary>
        protected static void Run(UFuncs.IUFunc ufunc)
        {
            ufunc.Initialize();
            ufunc.Execute();
        }

        /// <summary>
        /// As a person at the file dialog the command is about to show: once it is open, types the
        /// file name (the dialog joins it to the folder it shows) and presses Open.
        /// </summary>
        protected static void AnswerFileDialog(string fileName)
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (sender, args) =>
            {
                System.Windows.Forms.Form dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>()
                    .FirstOrDefault(form => ControlsOf(form).OfType<System.Windows.Forms.Button>().Any(button => button.Text == "Open"));
                if (dialog == null) return;
                timer.Dispose();
                ControlsOf(dialog).OfType<System.Windows.Forms.ComboBox>().Where(box => box.GetType() == typeof(System.Windows.Forms.ComboBox))
                    .OrderBy(box => box.Top).First().Text = fileName;
                ControlsOf(dialog).OfType<System.Windows.Forms.Button>().First(button => button.Text == "Open").PerformClick();
            };
            timer.Start();
        }

        /// <summary>The box of the body (placed, for an occurrence), rounded: min X, Y, Z, then max X, Y, Z.</summary>
        protected static double[] Box(NXOpen.Body body)
        {
            Snap.Geom.Box3d box = Snap.NX.Body.Wrap(body.Tag).Box;
            return new[] { box.MinX, box.MinY, box.MinZ, box.MaxX, box.MaxY, box.MaxZ }.Select(value => Math.Round(value, 6)).ToArray();
        }

        /// <summary>The control of that name on the form.</summary>
        protected static T Named<T>(System.Windows.Forms.Control form, string name) where T : System.Windows.Forms.Control =>
            (T)ControlsOf(form).Single(control => control.Name == name);

        protected static IEnumerable<System.Windows.Forms.Control> ControlsOf(System.Windows.Forms.Control control) =>
            control.Controls.Cast<System.Windows.Forms.Control>().SelectMany(child => new[] { child }.Concat(ControlsOf(child)));

        /// <summary>Runs the action and gives what it printed.</summary>
        protected static string Printed(Action action)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>Lays out a file (with its folders) at a drive path.</summary>
        protected void Write(string drivePath, params string[] lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(OnDisk(drivePath)));
            File.WriteAllLines(OnDisk(drivePath), lines);
        }
    }
}
