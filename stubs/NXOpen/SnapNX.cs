// Stand-in for the host CAD system's Snap API (namespaces Snap, Snap.NX, Snap.UI): the globals,
// the wrappers of host objects and the selection dialog that src/ calls, over the same in-memory
// session. A wrapper holds its host object; wrapping a tag gives the wrapper of the object's kind.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Utilities;

namespace Snap
{
    /// <summary>
    /// Serves code written against Snap from the in-memory session: Globals reads and sets the
    /// display part, work part, units, WCS and layer states through NXOpen.Session, and Create adds
    /// coordinate systems, lines and subtract features to the work part. Each NX wrapper holds one
    /// NXOpen object, and NXObject.Wrap chooses the wrapper class from that object's runtime kind.
    /// The UI dialogs show nothing: they print the cue and take the person's next answer from
    /// NXOpen.Answers.
    /// </summary>
    public static class Globals
    {
        public enum MarkVisibility { Invisible, Visible }

        public enum LayerState { WorkLayer, Selectable, Visible, Hidden }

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

        public static NXOpen.Part NXOpenWorkPart => NXOpen.Session.GetSession().Parts.Work;

        /// <summary>The unit of the work part.</summary>
        public static NX.Unit PartUnit => NXOpenWorkPart.PartUnits == NXOpen.BasePart.Units.Millimeters ? NX.Unit.Millimeter : NX.Unit.Inch;

        public static Orientation WcsOrientation => NXOpen.Session.GetSession().Parts.Display.WCS.Matrix;

        /// <summary>The layer states of the work part.</summary>
        public static LayerStateArray LayerStates => new LayerStateArray(NXOpen.Session.GetSession().Parts.Work.Layers);

        public static NXOpen.Session.UndoMarkId SetUndoMark(MarkVisibility visibility, string name) =>
            NXOpen.Session.GetSession().SetUndoMark((NXOpen.Session.MarkVisibility)visibility, name);

        /// <summary>There is no undo history here: the mark is only dropped.</summary>
        public static void UndoToMark(NXOpen.Session.UndoMarkId mark, string name) => NXOpen.Session.GetSession().DeleteUndoMark(mark, name);

        public class LayerStateArray
        {
            private readonly NXOpen.LayerManager _layers;

            internal LayerStateArray(NXOpen.LayerManager layers) => _layers = layers;

            public LayerState this[int layer]
            {
                get => (LayerState)_layers.GetState(layer);
                set => _layers.SetState(layer, (NXOpen.Layer.State)value);
            }
        }
    }

    public static class Create
    {
        /// <summary>A coordinate system in the work part.</summary>
        public static NX.CoordinateSystem CoordinateSystem(Position origin, Orientation orientation) =>
            NXOpen.Session.GetSession().Parts.Work.CoordinateSystems.CreateCoordinateSystem(origin, orientation, false);

        /// <summary>A line in the work part.</summary>
        public static NX.Line Line(Position start, Position end) => new NX.Line(NXOpen.Session.GetSession().Parts.Work.Curves.CreateLine(start, end));

        public static NX.Feature Subtract(NX.Body target, NX.Body[] tools)
        {
            NXOpen.Part part = (NXOpen.Part)target.NXOpenBody.OwningPart;
            var builder = part.Features.CreateBooleanBuilderUsingCollector(null);
            builder.Operation = NXOpen.Features.Feature.BooleanType.Subtract;
            builder.Target = target;
            builder.ToolBodyCollector.ReplaceRules(new NXOpen.SelectionIntentRule[] { new NXOpen.BodyDumbRule(tools.Select(t => t.NXOpenBody).ToArray(), true) }, false);
            var feature = (NXOpen.Features.Feature)builder.Commit();
            builder.Destroy();
            return new NX.Feature(feature);
        }
    }
}

namespace Snap.NX
{
    public static class ObjectTypes
    {
        public enum Type { Body, Face, Edge, Line, Arc, Conic, Spline, Feature, Component, Point, CoordinateSystem, DatumPlane, DatumAxis }

        public enum SubType { BodyGeneral, BodySolid, BodySheet, FacePlane, FaceCylinder, FaceOther }

        public class TypeCombo
        {
            public TypeCombo(Type type) => Type = type;

            public TypeCombo(Type type, SubType subType) : this(type) => SubType = subType;

            internal Type Type { get; }
            internal SubType? SubType { get; }
        }
    }

    public enum Unit { Millimeter, Inch }

    public interface ICurve
    {
        NXOpen.ICurve NXOpenICurve { get; }
    }

    public class NXObject
    {
        internal NXObject(NXOpen.NXObject nxObject) => NXOpenTaggedObject = nxObject;

        public NXOpen.NXObject NXOpenTaggedObject { get; }

        public NXOpen.Tag NXOpenTag => NXOpenTaggedObject.Tag;

        public string Name
        {
            get => NXOpenTaggedObject.Name;
            set => NXOpenTaggedObject.SetName(value);
        }

        public bool IsOccurrence => NXOpenTaggedObject.IsOccurrence;

        public int Layer
        {
            get => ((NXOpen.DisplayableObject)NXOpenTaggedObject).Layer;
            set => ((NXOpen.DisplayableObject)NXOpenTaggedObject).Layer = value;
        }

        public int Translucency
        {
            get => ((NXOpen.DisplayableObject)NXOpenTaggedObject).Translucency;
            set => ((NXOpen.DisplayableObject)NXOpenTaggedObject).Translucency = value;
        }

        public Component OwningComponent => NXOpenTaggedObject.OwningComponent;

        public void Delete() => NXObjectManager.Delete(NXOpenTag);

        public static void Delete(params NXObject[] objects)
        {
            foreach (NXObject nxObject in objects) nxObject.Delete();
        }

        /// <summary>The first object of that name in the work part, else null.</summary>
        public static NXObject FindByName(string name)
        {
            NXOpen.NXObject found = NXOpen.Session.GetSession().Parts.Work.OfType<NXOpen.NXObject>().FirstOrDefault(o => o.Name == name);
            return found == null ? null : Wrap(found.Tag);
        }

        /// <summary>The wrapper of the object's kind.</summary>
        public static NXObject Wrap(NXOpen.Tag tag)
        {
            switch (NXObjectManager.Get(tag))
            {
                case NXOpen.Part part: return (Part)part;
                case NXOpen.Assemblies.Component component: return new Component(component);
                case NXOpen.Body body: return new Body(body);
                case NXOpen.Face face: return new Face(face);
                case NXOpen.Edge edge: return new Edge(edge);
                case NXOpen.Spline spline: return new Spline(spline);
                case NXOpen.Arc arc: return new Arc(arc);
                case NXOpen.Line line: return new Line(line);
                case NXOpen.Curve curve: return new Curve(curve);
                case NXOpen.Point point: return new Point(point);
                case NXOpen.CoordinateSystem csys: return new CoordinateSystem(csys);
                case NXOpen.Features.Feature feature: return new Feature(feature);
                case NXOpen.NXObject nxObject: return new NXObject(nxObject);
                default: throw NXOpen.NXException.Create(3520016);
            }
        }

        public static implicit operator NXObject(NXOpen.NXObject nxObject) => nxObject == null ? null : Wrap(nxObject.Tag);
    }

    public class Part : NXObject
    {
        private Part(NXOpen.Part part) : base(part) { }

        public NXOpen.Part NXOpenPart => (NXOpen.Part)NXOpenTaggedObject;

        public static new Part Wrap(NXOpen.Tag tag) => (NXOpen.Part)NXObjectManager.Get(tag);

        /// <summary>The loaded part of that full path or leaf name.</summary>
        public static Part FindByName(string name) => (NXOpen.Part)NXOpen.Session.GetSession().Parts.FindObject(name);

        public Component RootComponent => NXOpenPart.ComponentAssembly.RootComponent;

        public Body[] Bodies => NXOpenPart.Bodies.ToArray().Select(body => new Body(body)).ToArray();

        public string FullPath => NXOpenPart.FullPath;

        /// <summary>Nothing is asked of the person here: modified parts close too.</summary>
        public void Close(bool closeWholeTree, bool closeModified) =>
            NXOpenPart.Close(closeWholeTree ? NXOpen.BasePart.CloseWholeTree.True : NXOpen.BasePart.CloseWholeTree.False, NXOpen.BasePart.CloseModified.CloseModified, null);

        public void Save() => NXOpenPart.Save(NXOpen.BasePart.SaveComponents.False, NXOpen.BasePart.CloseAfterSave.False);

        public static implicit operator Part(NXOpen.Part part) => part == null ? null : new Part(part);

        public static implicit operator NXOpen.Part(Part part) => part?.NXOpenPart;
    }

    public class Component : NXObject
    {
        internal Component(NXOpen.Assemblies.Component component) : base(component) { }

        public NXOpen.Assemblies.Component NXOpenComponent => (NXOpen.Assemblies.Component)NXOpenTaggedObject;

        public static new Component Wrap(NXOpen.Tag tag) => new Component((NXOpen.Assemblies.Component)NXObjectManager.Get(tag));

        public Part Prototype => (NXOpen.Part)NXOpenComponent.Prototype;

        public Component Parent => NXOpenComponent.Parent;

        public Position Position
        {
            get
            {
                NXOpenComponent.GetPosition(out NXOpen.Point3d origin, out NXOpen.Matrix3x3 _);
                return origin;
            }
        }

        public Orientation Orientation
        {
            get
            {
                NXOpenComponent.GetPosition(out NXOpen.Point3d _, out NXOpen.Matrix3x3 orientation);
                return orientation;
            }
        }

        public Component[] Children => NXOpenComponent.GetChildren().Select(c => new Component(c)).ToArray();

        public Component[] Descendants => new[] { this }.Concat(NXOpenComponent.GetDescendants().Select(c => new Component(c))).ToArray();

        /// <summary>0 for a root component, one more for each level below it.</summary>
        public int Depth => NXOpenComponent.Parent == null ? 0 : new Component(NXOpenComponent.Parent).Depth + 1;

        /// <summary>The occurrences of the objects of its part that its reference set shows.</summary>
        public NXObject[] Members => NXOpenComponent.Members().Select(m => NXObject.Wrap(m.Tag)).ToArray();

        public static implicit operator Component(NXOpen.Assemblies.Component component) => component == null ? null : new Component(component);

        public static implicit operator NXOpen.Assemblies.Component(Component component) => component?.NXOpenComponent;
    }

    public class Body : NXObject
    {
        internal Body(NXOpen.Body body) : base(body) { }

        public NXOpen.Body NXOpenBody => (NXOpen.Body)NXOpenTaggedObject;

        public static new Body Wrap(NXOpen.Tag tag) => new Body((NXOpen.Body)NXObjectManager.Get(tag));

        public Geom.Box3d Box => Geom.Box3d.Of(NXOpenBody.Corners);

        public static implicit operator Body(NXOpen.Body body) => body == null ? null : new Body(body);

        public static implicit operator NXOpen.Body(Body body) => body?.NXOpenBody;
    }

    public class Face : NXObject
    {
        public enum FaceSense { Negative = -1, Positive = 1 }

        internal Face(NXOpen.Face face) : base(face) { }

        public NXOpen.Face NXOpenFace => (NXOpen.Face)NXOpenTaggedObject;

        public static new Face Wrap(NXOpen.Tag tag) => new Face((NXOpen.Face)NXObjectManager.Get(tag));

        public ObjectTypes.SubType ObjectSubType =>
            NXOpenFace.SolidFaceType == NXOpen.Face.FaceType.Planar ? ObjectTypes.SubType.FacePlane :
            NXOpenFace.SolidFaceType == NXOpen.Face.FaceType.Cylindrical ? ObjectTypes.SubType.FaceCylinder : ObjectTypes.SubType.FaceOther;

        /// <summary>The normals given are already outward.</summary>
        public FaceSense Sense => FaceSense.Positive;

        public Edge[] Edges => NXOpenFace.GetEdges().Select(edge => new Edge(edge)).ToArray();

        /// <summary>A planar face has the same normal at every (u, v).</summary>
        public Vector Normal(double[] uv) => NXOpenFace.Normal;
    }

    /// <summary>An edge is read as a curve: its ends are the edge's.</summary>
    public class Edge : Curve
    {
        internal Edge(NXOpen.Edge edge) : base(edge) { }

        public NXOpen.Edge NXOpenEdge => (NXOpen.Edge)NXOpenTaggedObject;

        public static new Edge Wrap(NXOpen.Tag tag) => new Edge((NXOpen.Edge)NXObjectManager.Get(tag));

        public override Position StartPoint => NXOpenEdge.Start;

        public override Position EndPoint => NXOpenEdge.End;

        public Curve ToCurve()
        {
            NXOpen.UF.UFSession.GetUFSession().Modl.CreateCurveFromEdge(NXOpenTag, out NXOpen.Tag curve);
            return new Curve((NXOpen.Curve)NXObjectManager.Get(curve));
        }
    }

    public class Curve : NXObject, ICurve
    {
        internal Curve(NXOpen.NXObject curve) : base(curve) { }

        public NXOpen.Curve NXOpenCurve => (NXOpen.Curve)NXOpenTaggedObject;

        public NXOpen.ICurve NXOpenICurve => (NXOpen.ICurve)NXOpenTaggedObject;

        public static new Curve Wrap(NXOpen.Tag tag) => (Curve)NXObject.Wrap(tag);

        public virtual Position StartPoint => NXOpenCurve.Start;

        public virtual Position EndPoint => NXOpenCurve.End;

        public void Move(Geom.Transform transform) => NXOpenCurve.Move(transform);

        /// <summary>A copy in the same part, moved by the transform.</summary>
        public Curve Copy(Geom.Transform transform) => (Curve)Wrap(NXOpenCurve.OwningPart.Add(NXOpenCurve.CopyMoved(transform)).Tag);

        public Curve Copy() => Copy(Geom.Transform.Identity);

        public static implicit operator NXOpen.Curve(Curve curve) => curve?.NXOpenCurve;
    }

    public class Spline : Curve
    {
        internal Spline(NXOpen.Spline spline) : base(spline) { }

        public static new Spline Wrap(NXOpen.Tag tag) => new Spline((NXOpen.Spline)NXObjectManager.Get(tag));

        public static implicit operator NXOpen.Spline(Spline spline) => (NXOpen.Spline)spline?.NXOpenCurve;
    }

    public class Line : Curve
    {
        internal Line(NXOpen.Line line) : base(line) { }

        public NXOpen.Line NXOpenLine => (NXOpen.Line)NXOpenTaggedObject;
    }

    /// <summary>An arc's parameter is its angle in degrees from the X axis of its matrix.</summary>
    public class Arc : Curve
    {
        internal Arc(NXOpen.Arc arc) : base(arc) { }

        public NXOpen.Arc NXOpenArc => (NXOpen.Arc)NXOpenTaggedObject;

        public static new Arc Wrap(NXOpen.Tag tag) => new Arc((NXOpen.Arc)NXObjectManager.Get(tag));

        public double MinU => NXOpenArc.StartAngle * 180 / Math.PI;

        public double MaxU => NXOpenArc.EndAngle * 180 / Math.PI;

        public Position Position(double value)
        {
            double angle = value * Math.PI / 180;
            NXOpenArc.GetOrientation(out NXOpen.Point3d center, out NXOpen.Vector3d axisX, out NXOpen.Vector3d axisY);
            return (Position)center + NXOpenArc.Radius * (Math.Cos(angle) * (Vector)axisX + Math.Sin(angle) * (Vector)axisY);
        }
    }

    public class Point : NXObject
    {
        internal Point(NXOpen.Point point) : base(point) { }

        public NXOpen.Point NXOpenPoint => (NXOpen.Point)NXOpenTaggedObject;

        public Position Position => NXOpenPoint.Coordinates;
    }

    public class CoordinateSystem : NXObject
    {
        internal CoordinateSystem(NXOpen.CoordinateSystem csys) : base(csys) { }

        public NXOpen.CoordinateSystem NXOpenCoordinateSystem => (NXOpen.CoordinateSystem)NXOpenTaggedObject;

        private Geom.Transform ToAbsolute => Geom.Transform.FromCsys(NXOpenCoordinateSystem.Origin, NXOpenCoordinateSystem.PlacedOrientation);

        /// <summary>A position given in the input system, in the coordinates of the output system.</summary>
        public static Position MapCsysToCsys(Position position, CoordinateSystem input, CoordinateSystem output) =>
            output.ToAbsolute.Inverse().Apply(input.ToAbsolute.Apply(position));

        public static Vector MapCsysToCsys(Vector vector, CoordinateSystem input, CoordinateSystem output) =>
            output.ToAbsolute.Inverse().Apply(input.ToAbsolute.Apply(vector));

        public static implicit operator CoordinateSystem(NXOpen.CoordinateSystem csys) => csys == null ? null : new CoordinateSystem(csys);

        public static implicit operator NXOpen.CoordinateSystem(CoordinateSystem csys) => csys?.NXOpenCoordinateSystem;
    }

    public class Feature : NXObject
    {
        internal Feature(NXOpen.Features.Feature feature) : base(feature) { }

        public NXOpen.Features.Feature NXOpenFeature => (NXOpen.Features.Feature)NXOpenTaggedObject;

        public static new Feature Wrap(NXOpen.Tag tag) => new Feature((NXOpen.Features.Feature)NXObjectManager.Get(tag));

        /// <summary>The feature goes; its bodies stay, as plain bodies of the part.</summary>
        public void Orphan()
        {
            if (NXOpenFeature is NXOpen.Features.BodyFeature bodyFeature)
                foreach (NXOpen.Body body in bodyFeature.GetBodies()) body.Feature = null;
            Delete();
        }
    }

    /// <summary>A linked or extracted body.</summary>
    public class ExtractFace : Feature
    {
        internal ExtractFace(NXOpen.Features.ExtractFace extractFace) : base(extractFace) { }

        public static new ExtractFace Wrap(NXOpen.Tag tag) => new ExtractFace((NXOpen.Features.ExtractFace)NXObjectManager.Get(tag));

        public Body Body => ((NXOpen.Features.ExtractFace)NXOpenFeature).GetBodies().FirstOrDefault();

        /// <summary>A builder that edits the feature.</summary>
        public NXOpen.Features.ExtractFaceBuilder ExtractFaceBuilder => NXOpenFeature.OwningPart.Features.CreateExtractFaceBuilder(NXOpenFeature);

        public static implicit operator ExtractFace(NXOpen.Features.ExtractFace extractFace) => extractFace == null ? null : new ExtractFace(extractFace);

        public static implicit operator NXOpen.Features.ExtractFace(ExtractFace extractFace) => (NXOpen.Features.ExtractFace)extractFace?.NXOpenFeature;
    }

    public class Block : Feature
    {
        internal Block(NXOpen.Features.Block block) : base(block) { }

        public static new Block Wrap(NXOpen.Tag tag) => new Block((NXOpen.Features.Block)NXObjectManager.Get(tag));

        public Face[] Faces => ((NXOpen.Features.Block)NXOpenTaggedObject).GetBodies().SelectMany(body => body.GetFaces()).Select(face => new Face(face)).ToArray();
    }
}

namespace Snap.UI
{
    using Snap.NX;

    public enum Response { Cancel = 1, Back, Ok, ObjectSelected }

    public static class Selection
    {
        public static Dialog SelectObject(string cue) => new Dialog { Cue = cue };

        /// <summary>
        /// What the person picks comes from NXOpen.Answers: objects or an array of them (Ok for a
        /// multiple selection, ObjectSelected for a single pick), a Response (Back, Cancel, Ok with
        /// nothing picked), or nothing (Cancel). Picks the filter does not allow are dropped.
        /// A pair (object, Position) is a pick made by clicking at that point.
        /// </summary>
        public class Dialog
        {
            public enum SelectionScope { UseDefault, AnyInAssembly, WorkPart, WorkPartAndOccurrence }

            private ObjectTypes.TypeCombo[] _filter = new ObjectTypes.TypeCombo[0];

            internal string Cue { get; set; }

            public string Title { get; set; }

            public bool AllowMultiple { get; set; }

            public bool IncludeFeatures { get; set; }

            public SelectionScope Scope { get; set; }

            public bool KeepHighlighted { get; set; }

            public void SetFilter(params ObjectTypes.Type[] types) => SetFilter(types.Select(t => new ObjectTypes.TypeCombo(t)).ToArray());

            public void SetFilter(params ObjectTypes.TypeCombo[] typeCombos) => _filter = typeCombos;

            public void SetFilter(ObjectTypes.Type type, ObjectTypes.SubType subType) => SetFilter(new ObjectTypes.TypeCombo(type, subType));

            /// <summary>
            /// Title, Scope and KeepHighlighted are never read, so a pick from outside the chosen
            /// scope is kept here, where Snap's dialog would not offer it; only the type filter
            /// narrows the picks.
            /// </summary>
            public Result Show()
            {
                Console.WriteLine(Cue);
                object answer = NXOpen.Answers.Next();
                if (answer is Response response) return new Result(response, new NX.NXObject[0]);
                var pickedPoint = new Position();
                if (answer is System.Runtime.CompilerServices.ITuple pick && pick.Length == 2 && pick[1] is Position point)
                {
                    answer = pick[0];
                    pickedPoint = point;
                }
                NXOpen.NXObject[] picks = (answer as IEnumerable<NXOpen.NXObject> ?? new[] { answer as NXOpen.NXObject }).Where(o => o != null && Allowed(o)).ToArray();
                if (picks.Length == 0) return new Result(Response.Cancel, new NX.NXObject[0]);
                return new Result(AllowMultiple ? Response.Ok : Response.ObjectSelected, (AllowMultiple ? picks : picks.Take(1)).Select(o => NX.NXObject.Wrap(o.Tag)).ToArray()) { PickedPoint = pickedPoint };
            }

            private bool Allowed(NXOpen.NXObject nxObject) => _filter.Length == 0 || _filter.Any(combo => Kind(nxObject) == combo.Type &&
                (combo.SubType == null || combo.SubType == SubKind(nxObject)));

            /// <summary>
            /// CoordinateSystem, DatumPlane and DatumAxis give null, as does a curve that is not a
            /// line, arc, conic or spline, so a filter naming only those types drops every such
            /// pick here, while Snap's dialog can select them.
            /// </summary>
            internal static ObjectTypes.Type? Kind(NXOpen.NXObject o) =>
                o is NXOpen.Body ? ObjectTypes.Type.Body : o is NXOpen.Face ? ObjectTypes.Type.Face : o is NXOpen.Edge ? ObjectTypes.Type.Edge :
                o is NXOpen.Line ? ObjectTypes.Type.Line : o is NXOpen.Arc ? ObjectTypes.Type.Arc : o is NXOpen.Conic ? ObjectTypes.Type.Conic :
                o is NXOpen.Spline ? ObjectTypes.Type.Spline : o is NXOpen.Features.Feature ? ObjectTypes.Type.Feature :
                o is NXOpen.Assemblies.Component ? ObjectTypes.Type.Component : o is NXOpen.Point ? ObjectTypes.Type.Point : (ObjectTypes.Type?)null;

            private static ObjectTypes.SubType? SubKind(NXOpen.NXObject o) =>
                o is NXOpen.Body body ? (body.IsSolidBody ? ObjectTypes.SubType.BodySolid : ObjectTypes.SubType.BodySheet) :
                o is NXOpen.Face ? new NX.Face((NXOpen.Face)o).ObjectSubType : (ObjectTypes.SubType?)null;
        }

        public class Result
        {
            internal Result(Response response, NX.NXObject[] objects)
            {
                Response = response;
                Objects = objects;
            }

            public Response Response { get; }

            public NX.NXObject[] Objects { get; }

            public NX.NXObject Object => Objects.FirstOrDefault();

            /// <summary>Where the person clicked to pick.</summary>
            public Position PickedPoint { get; internal set; }
        }
    }
}

namespace Snap.UI
{
    /// <summary>
    /// A dialog of blocks. What the person does comes from NXOpen.Answers: an item of a list box
    /// (the pick, then OK), a Response (Back, Cancel), or nothing (Cancel).
    /// </summary>
    public class BlockForm
    {
        private readonly List<Block.General> _blocks = new List<Block.General>();

        public string Title { get; set; }

        public string Cue { get; set; }

        public void AddBlocks(params Block.General[] blocks) => _blocks.AddRange(blocks);

        public virtual void OnOK() { }

        public virtual void OnApply() { }

        public virtual void OnUpdate(Block.General changedBlock) { }

        /// <summary>
        /// The one answered string becomes the selection of every list box at once, and OnApply is
        /// never called, whereas in Snap each block keeps its own selection from the dialog.
        /// </summary>
        public Response Show()
        {
            Console.WriteLine(Cue);
            object answer = NXOpen.Answers.Next();
            if (answer is Response response) return response;
            if (!(answer is string item)) return Response.Cancel;
            foreach (Block.ListBox listBox in _blocks.OfType<Block.ListBox>())
            {
                listBox.SelectedItems = new[] { Array.IndexOf(listBox.ListItems, item) };
                OnUpdate(listBox);
            }
            OnOK();
            return Response.Ok;
        }
    }
}

namespace Snap.UI.Block
{
    public class General
    {
        public string Label { get; set; }

        public bool Expanded { get; set; }
    }

    public class ListBox : General
    {
        public string[] ListItems { get; set; } = new string[0];

        public bool ResizeHeightWithDialog { get; set; }

        public bool SingleSelect { get; set; }

        public int Height { get; set; }

        /// <summary>The indexes picked; -1 for an item not in the list.</summary>
        public int[] SelectedItems { get; set; } = new int[0];
    }
}
