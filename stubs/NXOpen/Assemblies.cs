// Stand-in for the host CAD system's API (namespace NXOpen.Assemblies): components, their
// occurrences, reference sets and instance attributes, plain and in memory. A component names its
// part by full path; it is loaded while a part of that path is in the session. Written only from
// how src/ calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Utilities;
using Snap;

namespace NXOpen.Assemblies
{
    [Serializable]
    public class ComponentAssembly
    {
        private readonly BasePart _part;
        private Component _root;

        public enum OpenOption { WholeAssembly, ComponentOnly, Entire, Immediately }

        public enum CloseModified { CloseModified, DontCloseModified }

        [Serializable]
        public struct OpenComponentStatus { }

        internal ComponentAssembly(BasePart part)
        {
            _part = part;
            Positioner = new Positioning.ComponentPositioner(part);
        }

        public Positioning.ComponentPositioner Positioner { get; }

        public OrdersSet OrdersSet => new OrdersSet(this);

        internal ComponentOrder ActiveOrder { get; set; }

        public Arrangement ActiveArrangement { get; } = new Arrangement();

        public ArrangementCollection Arrangements => new ArrangementCollection(ActiveArrangement);

        /// <summary>The unloaded parts of the components and their descendants are opened where the load options find them.</summary>
        public PartLoadStatus OpenComponents(OpenOption option, Component[] components, out OpenComponentStatus[] statuses)
        {
            statuses = components.Select(c => new OpenComponentStatus()).ToArray();
            PartCollection parts = Session.GetSession().Parts;
            foreach (Component component in components)
                foreach (Component unloaded in new[] { component }.Concat(component.GetDescendants()).Where(c => c.Prototype == null).ToArray())
                {
                    string file = unloaded.Prototype == null ? parts.LoadOptions.FindFile(unloaded) : null;
                    if (file != null) parts.Open(file, out PartLoadStatus _);
                }
            return new PartLoadStatus();
        }

        /// <summary>Closes the components' parts, and with the whole tree those of their descendants.</summary>
        public PartLoadStatus CloseComponents(Component[] components, BasePart.CloseWholeTree closeWholeTree, CloseModified closeModified)
        {
            foreach (Component component in components.ToArray())
            {
                Component[] closing = closeWholeTree == BasePart.CloseWholeTree.True ? new[] { component }.Concat(component.GetDescendants()).ToArray() : new[] { component };
                foreach (BasePart part in closing.Select(c => c.Prototype).OfType<BasePart>().ToArray())
                    Session.GetSession().Parts.Remove(part);
            }
            return new PartLoadStatus();
        }

        /// <summary>Null while the part has no components.</summary>
        public Component RootComponent => _part.OfType<Component>().Any() ? _root ?? (_root = new Component(_part)) : null;

        public Component AddComponent(BasePart part, string referenceSet, string componentName, Point3d origin, Matrix3x3 orientation, int layer, out PartLoadStatus loadStatus)
        {
            loadStatus = new PartLoadStatus();
            Component root = RootComponent ?? (_root = new Component(_part));
            var component = new Component(root, part.FullPath, origin, orientation) { ReferenceSet = referenceSet, Layer = layer };
            component.SetName(componentName.ToUpper());
            return _part.Add(component);
        }

        /// <summary>The part of the path is opened first when the session does not hold it.</summary>
        public Component AddComponent(string partToAdd, string referenceSet, string componentName, Point3d origin, Matrix3x3 orientation, int layer, out PartLoadStatus loadStatus)
        {
            PartCollection parts = Session.GetSession().Parts;
            BasePart part = parts.FindByPath(partToAdd) ?? parts.Open(partToAdd, out _);
            return AddComponent(part, referenceSet, componentName, origin, orientation, layer, out loadStatus);
        }

        public void ReplaceReferenceSet(Component component, string referenceSet) => component.ReferenceSet = referenceSet;

        /// <summary>The component of its parent's part that the occurrence stands for.</summary>
        public Component MapComponentFromParent(Component component) => component.Instance;

        /// <summary>The components are suppressed while the expression's value is not 0.</summary>
        public void SuppressComponents(Component[] components, Arrangement[] arrangements, string expression)
        {
            var value = new Expression { RightHandSide = expression, Owner = _part };
            foreach (Component component in components) component.IsSuppressed = value.Value != 0;
        }

        /// <summary>A component whose part has no reference set of that name ("Entire Part" and "Empty" always exist) stays as it is.</summary>
        public void ReplaceReferenceSetInOwners(string referenceSet, Component[] components)
        {
            foreach (Component component in components)
                if (referenceSet == "Entire Part" || referenceSet == "Empty" ||
                    (component.Prototype as BasePart)?.GetAllReferenceSets().Any(r => r.Name == referenceSet) == true)
                    component.ReferenceSet = referenceSet;
        }
    }

    [Serializable]
    public class Component : DisplayableObject
    {
        [NonSerialized]
        private Dictionary<NXObject, NXObject> _occurrences;
        private readonly BasePart _top;
        private string _partPath;
        [NonSerialized]
        private readonly Component _childInPart;
        private Position _origin;
        private Orientation _orientation;
        [NonSerialized]
        private readonly string _path;

        /// <summary>The root component of a part.</summary>
        internal Component(BasePart part)
        {
            _top = part;
            _partPath = part.FullPath;
            _orientation = Orientation.Identity;
        }

        /// <summary>A component added to the part whose root is given.</summary>
        internal Component(Component root, string partPath, Position origin, Orientation orientation)
        {
            _top = root._top;
            _partPath = partPath;
            _origin = origin;
            _orientation = orientation;
            OwningComponent = root;
        }

        /// <summary>The occurrence under a parent of a component of the parent's part.</summary>
        private Component(Component parent, Component childInPart)
        {
            _top = parent._top;
            _partPath = childInPart._partPath;
            _childInPart = childInPart;
            _path = parent._path + "/" + childInPart._top.OfType<Component>().ToList().IndexOf(childInPart);
            OwningComponent = parent;
            _origin = Origin;
            _orientation = Orientation;
            SetName(childInPart.Name);
            ReferenceSet = childInPart.ReferenceSet;
            Layer = childInPart.Layer;
            IsSuppressed = childInPart.IsSuppressed;
            Attributes.AddRange(childInPart.Attributes);
            InstanceAttributes.AddRange(childInPart.InstanceAttributes);
        }

        /// <summary>Where this component stands in its owning part; an occurrence follows its parent (or, read from a file, stays where it was).</summary>
        private Position Origin => _childInPart == null ? _origin : Parent.Placement.Apply(_childInPart.Origin) + Override;
        private Orientation Orientation => _childInPart == null ? _orientation : Parent.Placement.Apply(_childInPart.Orientation);

        /// <summary>How far an occurrence was moved by its top part, which keeps it by the occurrence's path.</summary>
        private Vector Override => _childInPart != null && _top.Overrides.TryGetValue(_path, out Vector vector) ? vector : new Vector();

        /// <summary>Where it stands, from the units of its part to those of the assembly (25.4 mm to the inch).</summary>
        internal new Snap.Geom.Transform Placement => Snap.Geom.Transform.FromCsys(Origin, Orientation).After(Snap.Geom.Transform.Scaling(
            !(Prototype is BasePart part) || part.PartUnits == _top.PartUnits ? 1 : part.PartUnits == BasePart.Units.Inches ? 25.4 : 1 / 25.4));

        /// <summary>
        /// Moves a component of the owning part by the vector; an occurrence deeper down is moved
        /// by an override made at this level.
        /// </summary>
        internal void Translate(Vector vector)
        {
            if (_childInPart == null) _origin = _origin + vector;
            else _top.Overrides[_path] = Override + vector;
        }

        internal List<AttributeInformation> InstanceAttributes { get; } = new List<AttributeInformation>();

        /// <summary>Components are occurrences, but for the root of a part.</summary>
        public override bool IsOccurrence => Parent != null;

        public override BasePart OwningPart => _top;

        /// <summary>The loaded part of this component (by path, or, as part names are unique in a session, by name), else null.</summary>
        public override INXObject Prototype => Session.GetSession().Parts.FindByPath(PartPath);

        public string DisplayName => BasePart.LeafOf(PartPath);

        public Component Parent => OwningComponent;

        public ComponentAssembly DirectOwner => _top.ComponentAssembly;

        public string ReferenceSet { get; internal set; } = "Entire Part";

        public bool IsSuppressed { get; internal set; }

        /// <summary>An occurrence moved by an assembly above its owning part carries an override made there.</summary>
        public PositionOverrideType GetPositionOverrideType() => Vector.Norm(Override) > 0 ? PositionOverrideType.At : PositionOverrideType.None;

        public void GetPosition(out Point3d position, out Matrix3x3 orientation)
        {
            position = Origin;
            orientation = Orientation;
        }

        /// <summary>The path of its part; a root is its part's, and an occurrence follows the component it stands for.</summary>
        internal string PartPath
        {
            get => _childInPart?.PartPath ?? (OwningComponent == null ? _top.FullPath : _partPath);
            set => _partPath = value;
        }

        /// <summary>The component of its parent's part that this occurrence stands for.</summary>
        internal Component Instance => _childInPart ?? this;

        internal IEnumerable<Component> GetDescendants() => GetChildren().SelectMany(c => new[] { c }.Concat(c.GetDescendants()));

        public Component[] GetChildren()
        {
            if (Parent == null)
                return _top.OfType<Component>().ToArray();
            if (!(Prototype is BasePart part) || part.ComponentAssembly.RootComponent == null)
                return new Component[0];
            return part.ComponentAssembly.RootComponent.GetChildren().Select(child => (Component)FindOccurrence(child)).ToArray();
        }

        /// <summary>The occurrence in this component of an object of its part (the same one each time).</summary>
        public NXObject FindOccurrence(NXObject proto)
        {
            if (_occurrences == null) _occurrences = new Dictionary<NXObject, NXObject>();
            if (!_occurrences.TryGetValue(proto, out NXObject occurrence))
                _occurrences[proto] = occurrence = proto is Component child ? new Component(this, child) : proto.MakeOccurrence(this);
            return occurrence;
        }

        /// <summary>The occurrences of the objects its reference set shows; all of them for "Entire Part".</summary>
        internal IEnumerable<NXObject> Members()
        {
            if (!(Prototype is BasePart part) || ReferenceSet == "Empty") return new NXObject[0];
            IEnumerable<NXObject> members = ReferenceSet == "Entire Part"
                ? part.OfType<DisplayableObject>().Where(o => !(o is Component))
                : part.GetAllReferenceSets().Where(r => r.Name == ReferenceSet).SelectMany(r => r.AskMembersInReferenceSet());
            return members.Select(FindOccurrence).ToArray();
        }

        public void SetInstanceUserAttribute(string title, int index, string value, Update.Option option) => SetAttribute(InstanceAttributes, title, value);

        public AttributeInformation[] GetInstanceUserAttributes() => InstanceAttributes.ToArray();

        public bool HasInstanceUserAttribute(string title, AttributeType type, int index) => InstanceAttributes.Any(a => a.Title == title);

        public string GetInstanceUserAttributeAsString(string title, AttributeType type, int index) =>
            InstanceAttributes.Where(a => a.Title == title).Select(a => a.StringValue).FirstOrDefault() ?? throw NXException.Create(512008);

        /// <summary>"COMPONENT name n": the n-th child of that display name of its parent, as FindObject reads it.</summary>
        public string JournalIdentifier =>
            $"COMPONENT {DisplayName} {(Parent?.GetChildren() ?? new[] { this }).Where(c => c.DisplayName == DisplayName).ToList().IndexOf(this) + 1}";

        public void DeleteInstanceUserAttribute(AttributeType type, string title, bool deleteEntireArray, Update.Option option) =>
            InstanceAttributes.RemoveAll(a => a.Title == title);

        /// <summary>
        /// A child by its journal identifier, "COMPONENT name n": the n-th child of that display
        /// name; or "PROTO#.Features|DATUM_CSYS(n)|POINT 1": the occurrence in this component of
        /// the origin point of its part's datum coordinate system of that timestamp.
        /// </summary>
        public override NXObject FindObject(string journalIdentifier)
        {
            System.Text.RegularExpressions.Match proto = System.Text.RegularExpressions.Regex.Match(journalIdentifier, @"^PROTO#\.Features\|(?<feature>[^|]+)\|POINT 1$");
            if (proto.Success && (Prototype as BasePart)?.Features.ToArray().FirstOrDefault(f => f.JournalIdentifier == proto.Groups["feature"].Value) is Features.DatumCsys csys)
                return FindOccurrence(csys.Origin);
            foreach (IGrouping<string, Component> group in GetChildren().GroupBy(c => c.DisplayName))
                for (int i = 0; i < group.Count(); i++)
                    if (journalIdentifier == $"COMPONENT {group.Key} {i + 1}")
                        return group.ElementAt(i);
            return base.FindObject(journalIdentifier);
        }
    }
}

namespace NXOpen.Assemblies
{
    public enum PositionOverrideType { None, Explicit, Within, At }

    [Serializable]
    public class Arrangement : NXObject { }

    [Serializable]
    public class ArrangementCollection
    {
        private readonly Arrangement _arrangement;

        internal ArrangementCollection(Arrangement arrangement) => _arrangement = arrangement;

        public Arrangement FindObject(string name) => _arrangement;
    }
}
