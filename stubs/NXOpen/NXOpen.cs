// Stand-in for the host CAD system's API (namespace NXOpen): objects, tags and the object manager,
// plain and in memory. Written only from how src/ calls it.
using System.Collections.Generic;
using System.Linq;

namespace NXOpen
{
    public enum Tag : uint { Null = 0 }

    public struct Point3d
    {
        public double X, Y, Z;

        public Point3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>Every object gets a unique tag when made and is registered under it.</summary>
    public abstract class TaggedObject
    {
        protected TaggedObject() => Tag = NXObjectManager.Register(this);

        public Tag Tag { get; }
    }

    public class NXObject : TaggedObject
    {
        /// <summary>The part that holds this object; null for parts themselves.</summary>
        internal BasePart Owner { get; set; }
    }

    public class DisplayableObject : NXObject
    {
        internal bool IsHighlighted { get; set; }

        public void Highlight() => IsHighlighted = true;
    }

    public class Curve : DisplayableObject { }

    public class Line : Curve
    {
        internal Line(Point3d start, Point3d end)
        {
            StartPoint = start;
            EndPoint = end;
        }

        public Point3d StartPoint { get; }
        public Point3d EndPoint { get; }
    }

    public class CurveCollection
    {
        private readonly BasePart _part;

        internal CurveCollection(BasePart part) => _part = part;

        public Line CreateLine(Point3d start, Point3d end) => _part.Add(new Line(start, end));
    }

    public static class NXObjectManager
    {
        private static readonly Dictionary<Tag, TaggedObject> Objects = new Dictionary<Tag, TaggedObject>();
        private static uint _lastTag;

        internal static Tag Register(TaggedObject taggedObject)
        {
            var tag = (Tag)(++_lastTag);
            Objects.Add(tag, taggedObject);
            return tag;
        }

        /// <summary>Removes the object from the session and from the part that holds it.</summary>
        internal static void Delete(Tag tag)
        {
            if (Objects.TryGetValue(tag, out TaggedObject taggedObject) && taggedObject is NXObject nxObject)
                nxObject.Owner?.Objects.Remove(nxObject);
            Objects.Remove(tag);
        }

        internal static IEnumerable<TaggedObject> All => Objects.Values.ToArray();

        public static TaggedObject Get(Tag tag) => Objects.TryGetValue(tag, out TaggedObject taggedObject) ? taggedObject : null;
    }
}
