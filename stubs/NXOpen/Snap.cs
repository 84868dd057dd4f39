// Stand-in for the host CAD system's Snap API (namespaces Snap, Snap.NX): the info window, the
// globals and the few wrappers src/ calls, over the same in-memory session.
using System;

namespace Snap
{
    public static class InfoWindow
    {
        /// <summary>The info window prints to standard output.</summary>
        public static void WriteLine(string text) => Console.WriteLine(text);
    }

    public static class Globals
    {
        public static NX.Part DisplayPart
        {
            get => NXOpen.Session.GetSession().Parts.Display;
            set => NXOpen.Session.GetSession().Parts.SetDisplay(value, false, false, out NXOpen.PartLoadStatus _);
        }

        public static NX.Part WorkPart
        {
            get => NXOpen.Session.GetSession().Parts.Work;
            set => NXOpen.Session.GetSession().Parts.SetWork(value);
        }

        public static Orientation WcsOrientation => NXOpen.Session.GetSession().Parts.Display.WcsOrientation;
    }

    public struct Vector
    {
        public double X, Y, Z;

        public Vector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    public class Orientation
    {
        public Orientation(Vector axisX, Vector axisY, Vector axisZ)
        {
            AxisX = axisX;
            AxisY = axisY;
            AxisZ = axisZ;
        }

        public static Orientation Identity => new Orientation(new Vector(1, 0, 0), new Vector(0, 1, 0), new Vector(0, 0, 1));

        public Vector AxisX { get; }
        public Vector AxisY { get; }
        public Vector AxisZ { get; }
    }
}

namespace Snap.NX
{
    public class Part
    {
        private Part(NXOpen.Part part) => NXOpenPart = part;

        public NXOpen.Part NXOpenPart { get; }

        public static implicit operator Part(NXOpen.Part part) => part == null ? null : new Part(part);

        public static implicit operator NXOpen.Part(Part part) => part?.NXOpenPart;
    }
}
