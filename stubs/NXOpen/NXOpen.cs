// Stand-in for the host CAD system's API (namespace NXOpen): objects, tags, attributes and the
// object manager, plain and in memory. Written only from how src/ calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Assemblies;
using NXOpen.Utilities;

namespace NXOpen
{
    public enum Tag : uint { Null = 0 }

    [Serializable]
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

    [Serializable]
    public struct Vector3d
    {
        public double X, Y, Z;

        public Vector3d(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>The rows are the X, Y and Z axes.</summary>
    [Serializable]
    public struct Matrix3x3
    {
        public double Xx, Xy, Xz, Yx, Yy, Yz, Zx, Zy, Zz;
    }

    [Serializable]
    public class NXException : Exception
    {
        private NXException(int errorCode) : base("NX error " + errorCode + ".") => ErrorCode = errorCode;

        public int ErrorCode { get; }

        public static NXException Create(int errorCode) => new NXException(errorCode);

        public static NXException CreateWithoutUndoMark(int errorCode) => new NXException(errorCode);
    }

    /// <summary>Every object gets a unique tag when made and is registered under it.</summary>
    [Serializable]
    public abstract class TaggedObject
    {
        protected TaggedObject() => Tag = NXObjectManager.Register(this);

        /// <summary>An object read from a part file gets a tag of this session.</summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void OnRead(System.Runtime.Serialization.StreamingContext context) => Retag();

        [field: NonSerialized]
        public Tag Tag { get; private set; }

        internal TaggedObject Retag()
        {
            Tag = NXObjectManager.Register(this);
            return this;
        }

        public override string ToString() => GetType().Name + " " + (uint)Tag;
    }

    public interface INXObject { }

    [Serializable]
    public class NXObject : TaggedObject, INXObject
    {
        public enum AttributeType { Invalid, Null, Boolean, Integer, Real, String, Time, Reference, Any }

        [Serializable]
        public struct AttributeInformation
        {
            public string Title;
            public AttributeType Type;
            public string StringValue;
        }

        /// <summary>The part that holds this prototype object; null for parts and for occurrences.</summary>
        internal BasePart Owner { get; set; }

        internal List<AttributeInformation> Attributes { get; private set; } = new List<AttributeInformation>();

        public string Name { get; internal set; } = "";

        public void SetName(string name) => Name = name ?? "";

        public virtual BasePart OwningPart => OwningComponent != null ? OwningComponent.OwningPart : Owner;

        public Component OwningComponent { get; internal set; }

        public virtual bool IsOccurrence => OwningComponent != null;

        /// <summary>For an occurrence, the object in the component's part; else null. Not written to part files.</summary>
        [field: NonSerialized]
        internal NXObject ProtoObject { get; private set; }

        /// <summary>For an occurrence, the object in the component's part; else the object itself.</summary>
        public virtual INXObject Prototype => ProtoObject ?? this;

        /// <summary>A copy of this object standing for it in a component of an assembly.</summary>
        internal virtual NXObject MakeOccurrence(Component component)
        {
            var occurrence = (NXObject)MemberwiseClone();
            occurrence.Retag();
            occurrence.ProtoObject = this;
            occurrence.OwningComponent = component;
            occurrence.Owner = null;
            return occurrence;
        }

        /// <summary>The placement of an occurrence in its assembly; identity for a prototype.</summary>
        internal Snap.Geom.Transform Placement => OwningComponent?.Placement ?? Snap.Geom.Transform.Identity;

        public AttributeInformation[] GetUserAttributes() => Attributes.ToArray();

        public bool HasUserAttribute(string title, AttributeType type, int index) =>
            Attributes.Any(a => a.Title == title && (type == AttributeType.Any || a.Type == type));

        public void SetUserAttribute(string title, int index, string value, Update.Option option) => SetAttribute(Attributes, title, value);

        public string GetUserAttributeAsString(string title, AttributeType type, int index) =>
            Attributes.Where(a => a.Title == title).Select(a => a.StringValue).FirstOrDefault() ??
            throw NXException.Create(512008);

        /// <summary>Journal identifiers are not kept here, so no object is found by one.</summary>
        public virtual NXObject FindObject(string journalIdentifier) => throw NXException.Create(3520016);

        internal void SetAttribute(List<AttributeInformation> attributes, string title, string value)
        {
            attributes.RemoveAll(a => a.Title == title);
            attributes.Add(new AttributeInformation { Title = title, Type = AttributeType.String, StringValue = value });
        }
    }

    [Serializable]
    public class DisplayableObject : NXObject
    {
        internal bool IsHighlighted { get; set; }

        public int Layer { get; set; } = 1;

        public int Color { get; set; } = 1;

        public int Translucency { get; set; }

        public bool IsBlanked { get; private set; }

        public void Highlight() => IsHighlighted = true;

        public void Unhighlight() => IsHighlighted = false;

        public void Blank() => IsBlanked = true;

        public void Unblank() => IsBlanked = false;

        /// <summary>Display only: nothing is drawn here.</summary>
        public void RedisplayObject() { }
    }

    [Serializable]
    public class SmartObject : DisplayableObject
    {
        public enum UpdateOption { DontUpdate, WithinModeling, AfterModeling, AfterParentBody }
    }
}

namespace NXOpen
{
    /// <summary>
    /// In the host, Option is a type of the class Update and FailureOption one of the namespace of
    /// the same name, which one assembly cannot declare both of: here both are types of the class.
    /// </summary>
    [Serializable]
    public class Update
    {
        public enum Option { Now, Later }

        public enum FailureOption { Interrupt, AcceptAll, RollBack }
    }
}

namespace NXOpen.Utilities
{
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
                nxObject.Owner?.Remove(nxObject);
            Objects.Remove(tag);
        }

        internal static bool IsAlive(Tag tag) => Objects.ContainsKey(tag);

        internal static IEnumerable<TaggedObject> All => Objects.Values.ToArray();

        public static TaggedObject Get(Tag tag) => Objects.TryGetValue(tag, out TaggedObject taggedObject) ? taggedObject : null;
    }
}
