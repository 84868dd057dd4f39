using System;
using System.IO;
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

        /// <summary>Runs a command as Program does once the licence is checked.</summary>
        protected static void Run(UFuncs.IUFunc ufunc)
        {
            ufunc.Initialize();
            ufunc.Execute();
        }

        /// <summary>Lays out a file (with its folders) at a drive path.</summary>
        protected void Write(string drivePath, params string[] lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(OnDisk(drivePath)));
            File.WriteAllLines(OnDisk(drivePath), lines);
        }
    }
}
