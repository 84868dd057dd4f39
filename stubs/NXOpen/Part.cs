// Stand-in for the host CAD system's API (namespace NXOpen): parts and the collections they hold,
// plain and in memory. Written only from how src/ calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Assemblies;
using NXOpen.Features;
using NXOpen.Utilities;

namespace NXOpen
{
    [Serializable]
    public class BasePart : NXObject
    {
        public enum Units { Inches, Millimeters }

        public enum SaveComponents { False, True }

        public enum CloseAfterSave { False, True }

        public enum CloseModified { UseResponses, CloseModified, DontCloseModified }

        public enum CloseWholeTree { False, True }

        internal BasePart(string fullPath, Units units = Units.Inches)
        {
            FullPath = PartCollection.HostPath(fullPath);
            PartUnits = units;
            Curves = new CurveCollection(this);
            Features = new FeatureCollection(this);
            ComponentAssembly = new ComponentAssembly(this);
            WCS = new WCS(this);
        }

        internal List<NXObject> Objects { get; } = new List<NXObject>();

        /// <summary>The position overrides made here, by the path of the occurrence moved.</summary>
        internal Dictionary<string, Snap.Vector> Overrides { get; } = new Dictionary<string, Snap.Vector>();

        /// <summary>As in the host, a new displayable object goes on the work layer (components keep the layer given).</summary>
        internal T Add<T>(T nxObject) where T : NXObject
        {
            IsModified = true;
            if (nxObject is DisplayableObject displayable && !(nxObject is Component))
                displayable.Layer = (Session.GetSession().Parts.Display ?? this).Layers.WorkLayer;
            nxObject.Owner = this;
            Objects.Add(nxObject);
            return nxObject;
        }

        internal virtual void Remove(NXObject nxObject) => IsModified |= Objects.Remove(nxObject);

        internal bool IsModified { get; set; }

        internal IEnumerable<T> OfType<T>() => Objects.OfType<T>();

        public string FullPath { get; internal set; }

        /// <summary>The file name without folder and extension, whichever separator the path uses.</summary>
        public string Leaf => LeafOf(FullPath);

        internal static string LeafOf(string path)
        {
            string name = path.Substring(path.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            return name.EndsWith(".prt", StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - 4) : name;
        }

        public override BasePart OwningPart => this;

        public Units PartUnits { get; }

        public CurveCollection Curves { get; }

        public FeatureCollection Features { get; }

        public FeatureCollection BaseFeatures => Features;

        public ComponentAssembly ComponentAssembly { get; }

        public BodyCollection Bodies => new BodyCollection(this);

        public CoordinateSystemCollection CoordinateSystems => new CoordinateSystemCollection(this);

        public NXMatrixCollection NXMatrices => new NXMatrixCollection(this);

        public WCS WCS { get; }

        public ScCollectorCollection ScCollectors => new ScCollectorCollection(this);

        public ScRuleFactory ScRuleFactory { get; } = new ScRuleFactory();

        public SectionCollection Sections => new SectionCollection(this);

        public DirectionCollection Directions => new DirectionCollection(this);

        public PlaneCollection Planes => new PlaneCollection(this);

        public DatumCollection Datums => new DatumCollection(this);

        public PointCollection Points => new PointCollection(this);

        public ExpressionCollection Expressions => new ExpressionCollection(this);

        public PartObjects<Positioning.DisplayedConstraint> DisplayedConstraints => new PartObjects<Positioning.DisplayedConstraint>(this);

        public GeometricUtilities.FaceSetOffsetCollection FaceSetOffsets { get; } = new GeometricUtilities.FaceSetOffsetCollection();

        public LayerManager Layers => _layers ?? (_layers = new LayerManager(this));

        private LayerManager _layers;

        public PartObjects<Annotations.Note> Notes => new PartObjects<Annotations.Note>(this);

        public Annotations.DimensionCollection Dimensions => new Annotations.DimensionCollection(this);

        public Annotations.AnnotationManager Annotations => new Annotations.AnnotationManager(this);

        public ViewCollection Views => new ViewCollection(this);

        public LayoutCollection Layouts => new LayoutCollection(this);

        public GeometricUtilities.FacePlaneSelectionBuilderDataCollection FacePlaneSelectionBuilderData { get; } = new GeometricUtilities.FacePlaneSelectionBuilderDataCollection();

        public Preferences.PartPreferences Preferences { get; } = new Preferences.PartPreferences();

        public ModelingViewCollection ModelingViews => new ModelingViewCollection(this);

        public Drawings.DrawingSheetCollection DrawingSheets => new Drawings.DrawingSheetCollection(this);

        public AssemblyManager AssemblyManager => new AssemblyManager(this);

        public PlotManager PlotManager { get; } = new PlotManager();

        public UnitCollection UnitCollection => new UnitCollection(this);

        internal string MakeUniqueName { get; private set; }

        public void SetMakeUniqueName(string name) => MakeUniqueName = name;

        private static readonly System.Runtime.Serialization.DataContractSerializer PartFile = new System.Runtime.Serialization.DataContractSerializer(
            typeof(BasePart), typeof(BasePart).Assembly.GetTypes().Where(t => t.IsSerializable && !t.ContainsGenericParameters), int.MaxValue, false, true, null);

        /// <summary>Writes the part, with all it holds, as XML text at the path.</summary>
        internal void WriteTo(string path)
        {
            using (var stream = System.IO.File.Create(path)) PartFile.WriteObject(stream, this);
        }

        internal static BasePart ReadFrom(string path)
        {
            using (var stream = System.IO.File.OpenRead(path))
            {
                var part = (BasePart)PartFile.ReadObject(stream);
                part.FullPath = PartCollection.HostPath(path);
                part.IsModified = false;
                return part;
            }
        }

        public ReferenceSet[] GetAllReferenceSets() => OfType<ReferenceSet>().ToArray();

        public ReferenceSet CreateReferenceSet() => Add(new ReferenceSet());

        /// <summary>
        /// The part takes the new path, where it is written with the modified parts of its
        /// components; the components of it in the session follow it.
        /// </summary>
        public void SaveAs(string path)
        {
            string oldPath = FullPath;
            FullPath = PartCollection.HostPath(path);
            foreach (Component component in Session.GetSession().Parts.ToArray().SelectMany(p => p.OfType<Component>()).Where(c => c.PartPath == oldPath))
                component.PartPath = FullPath;
            Save(SaveComponents.True, CloseAfterSave.False);
        }

        /// <summary>Writes the part file, and those of the loaded parts of its components if asked.</summary>
        public void Save(SaveComponents saveComponents, CloseAfterSave closeAfterSave)
        {
            WriteTo(FullPath);
            IsModified = false;
            if (saveComponents == SaveComponents.True && ComponentAssembly.RootComponent != null)
                foreach (BasePart part in ComponentAssembly.RootComponent.GetDescendants().Select(c => c.Prototype).OfType<BasePart>().Distinct().Where(p => p.IsModified).ToArray())
                    part.Save(SaveComponents.False, CloseAfterSave.False);
            if (closeAfterSave == CloseAfterSave.True) Close(CloseWholeTree.False, CloseModified.CloseModified, null);
        }

        /// <summary>
        /// Only the whole-tree choice is honored in this stub: the CloseModified option and the
        /// responses are ignored, and every part is dropped from the session. The host applies the
        /// CloseModified option to modified parts.
        /// </summary>
        public void Close(CloseWholeTree closeWholeTree, CloseModified closeModified, PartCloseResponses responses)
        {
            if (closeWholeTree == CloseWholeTree.True && ComponentAssembly.RootComponent != null)
                foreach (BasePart part in ComponentAssembly.RootComponent.GetDescendants().Select(c => c.Prototype).OfType<BasePart>().ToArray())
                    Session.GetSession().Parts.Remove(part);
            Session.GetSession().Parts.Remove(this);
        }

        public override string ToString() => Leaf;
    }

    [Serializable]
    public class Part : BasePart
    {
        internal Part(string fullPath, Units units = Units.Inches) : base(fullPath, units) { }
    }

    [Serializable]
    public class LayerManager
    {
        private readonly BasePart _part;
        private readonly Dictionary<int, Layer.State> _states = new Dictionary<int, Layer.State>();
        private int _workLayer = 1;

        internal LayerManager(BasePart part) => _part = part;

        public NXObject[] GetAllObjectsOnLayer(int layer) => _part.OfType<DisplayableObject>().Where(o => o.Layer == layer).ToArray();

        /// <summary>Setting the work layer makes the one before it selectable.</summary>
        public int WorkLayer
        {
            get => _workLayer;
            set
            {
                _states[_workLayer] = Layer.State.Selectable;
                _workLayer = value;
                _states[value] = Layer.State.WorkLayer;
            }
        }

        public Layer.State GetState(int layer) => layer == _workLayer ? Layer.State.WorkLayer : _states.TryGetValue(layer, out Layer.State state) ? state : Layer.State.Selectable;

        public void ChangeStates(Layer.StateInfo[] states, bool fitAll)
        {
            foreach (Layer.StateInfo state in states) SetState(state.Layer, state.State);
        }

        public void SetState(int layer, Layer.State state)
        {
            if (state == Layer.State.WorkLayer) WorkLayer = layer;
            else if (layer != _workLayer) _states[layer] = state;
        }
    }

    [Serializable]
    public class ViewCollection
    {
        private readonly BasePart _part;

        internal ViewCollection(BasePart part) => _part = part;

        /// <summary>Display only: nothing is drawn here.</summary>
        public void Regenerate() { }

        /// <summary>A new modeling view of that name, as the view given stands.</summary>
        public View SaveAs(ModelingView view, string name, bool saveAsFirst, bool fitView) => _part.Add(new ModelingView { Name = name });
    }

    /// <summary>A layout of views; display only.</summary>
    [Serializable]
    public class Layout : NXObject
    {
        /// <summary>
        /// Does nothing in this stub. In the host the new view takes the old view's place in the
        /// layout.
        /// </summary>
        public void ReplaceView(ModelingView viewToReplace, ModelingView newView, bool adjustView) { }
    }

    public class LayoutCollection : PartObjects<Layout>
    {
        internal LayoutCollection(BasePart part) : base(part) { }

        /// <summary>Every part has its layouts; one is made on first asking.</summary>
        public new Layout FindObject(string name) => ToArray().FirstOrDefault(l => l.Name == name) ?? Part.Add(new Layout { Name = name });
    }

    /// <summary>The part's modeling views; a part starts with a TOP view as its work view.</summary>
    [Serializable]
    public class ModelingViewCollection : PartObjects<ModelingView>
    {
        internal ModelingViewCollection(BasePart part) : base(part) { }

        public ModelingView WorkView => ToArray().FirstOrDefault() ?? Part.Add(new ModelingView { Name = "TOP" });

        /// <summary>The standard views are always there: one is made on first asking. Names are matched whatever their case.</summary>
        public new ModelingView FindObject(string name) =>
            ToArray().FirstOrDefault(v => string.Equals(v.Name, name, StringComparison.OrdinalIgnoreCase)) ?? Part.Add(new ModelingView { Name = name.ToUpper() });
    }

    [Serializable]
    public class Unit : NXObject { }

    [Serializable]
    public class UnitCollection : PartObjects<Unit>
    {
        internal UnitCollection(BasePart part) : base(part) { }

        /// <summary>
        /// Any name makes a new unit in this stub. The host's FindObject returns its predefined
        /// units by name and throws for an unknown name.
        /// </summary>
        public new Unit FindObject(string name) => ToArray().FirstOrDefault(u => u.Name == name) ?? Part.Add(new Unit { Name = name });
    }

    /// <summary>The objects of one kind that a part holds.</summary>
    [Serializable]
    public class PartObjects<T> : IEnumerable<T> where T : NXObject
    {
        internal PartObjects(BasePart part) => Part = part;

        internal BasePart Part { get; }

        public T[] ToArray() => Part.OfType<T>().ToArray();

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public T FindObject(string name) => Part.OfType<T>().FirstOrDefault(o => o.Name == name) ?? throw NXException.Create(3520016);
    }

    [Serializable]
    public class CurveCollection : PartObjects<Curve>
    {
        internal CurveCollection(BasePart part) : base(part) { }

        public Line CreateLine(Point3d start, Point3d end) => Part.Add(new Line(start, end));

        /// <summary>Angles in radians from the X axis of the matrix.</summary>
        public Arc CreateArc(Point3d center, NXMatrix matrix, double radius, double startAngle, double endAngle) =>
            Part.Add(new Arc(center, matrix.Element, radius, startAngle, endAngle));

        public Ellipse CreateEllipse(Point3d center, double majorRadius, double minorRadius, double startAngle, double endAngle, double rotationAngle, NXMatrix matrix) =>
            Part.Add(new Ellipse(center, matrix.Element, majorRadius, minorRadius, startAngle, endAngle, rotationAngle));

        public Parabola CreateParabola(Point3d center, double focalLength, double minimumDY, double maximumDY, double rotationAngle, NXMatrix matrix) =>
            Part.Add(new Parabola(center, focalLength, minimumDY, maximumDY, rotationAngle, matrix.Element));

        public Hyperbola CreateHyperbola(Point3d center, double semiTransverseLength, double semiConjugateLength, double minimumDY, double maximumDY, double rotationAngle, NXMatrix matrix) =>
            Part.Add(new Hyperbola(center, semiTransverseLength, semiConjugateLength, minimumDY, maximumDY, rotationAngle, matrix.Element));
    }

    [Serializable]
    public class BodyCollection : PartObjects<Body>
    {
        internal BodyCollection(BasePart part) : base(part) { }
    }

    [Serializable]
    public class CoordinateSystemCollection : PartObjects<CoordinateSystem>
    {
        internal CoordinateSystemCollection(BasePart part) : base(part) { }

        public CartesianCoordinateSystem CreateCoordinateSystem(Point3d origin, NXMatrix matrix, bool isTemporary) =>
            Part.Add(new CartesianCoordinateSystem(origin, matrix.Element));

        public CartesianCoordinateSystem CreateCoordinateSystem(Point3d origin, Matrix3x3 matrix, bool isTemporary) =>
            Part.Add(new CartesianCoordinateSystem(origin, matrix));
    }

    [Serializable]
    public class NXMatrixCollection : PartObjects<NXMatrix>
    {
        internal NXMatrixCollection(BasePart part) : base(part) { }

        public NXMatrix Create(Matrix3x3 matrix) => Part.Add(new NXMatrix(matrix));
    }

    /// <summary>The work coordinate system of a part.</summary>
    [Serializable]
    public class WCS
    {
        private readonly BasePart _part;

        public enum Axis { XAxis, YAxis, ZAxis }

        internal WCS(BasePart part)
        {
            _part = part;
            CoordinateSystem = new CartesianCoordinateSystem(new Point3d(), Snap.Orientation.Identity) { Owner = part };
        }

        public Point3d Origin
        {
            get => CoordinateSystem._origin;
            set => CoordinateSystem._origin = value;
        }

        internal Matrix3x3 Matrix
        {
            get => CoordinateSystem._matrix;
            set => CoordinateSystem._matrix = value;
        }

        /// <summary>The coordinate system that stands where the WCS does.</summary>
        public CartesianCoordinateSystem CoordinateSystem { get; }

        public void SetOriginAndMatrix(Point3d origin, Matrix3x3 matrix)
        {
            Origin = origin;
            Matrix = matrix;
        }

        /// <summary>Turns the WCS about one of its own axes by the angle in degrees.</summary>
        public void Rotate(Axis axis, double angle)
        {
            var o = new Snap.Orientation(Matrix);
            double a = angle * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
            switch (axis)
            {
                case Axis.XAxis: Matrix = new Snap.Orientation(o.AxisX, c * o.AxisY + s * o.AxisZ, c * o.AxisZ - s * o.AxisY); break;
                case Axis.YAxis: Matrix = new Snap.Orientation(c * o.AxisX - s * o.AxisZ, o.AxisY, c * o.AxisZ + s * o.AxisX); break;
                default: Matrix = new Snap.Orientation(c * o.AxisX + s * o.AxisY, c * o.AxisY - s * o.AxisX, o.AxisZ); break;
            }
        }

        /// <summary>A coordinate system in the part where the WCS stands.</summary>
        public CartesianCoordinateSystem Save() => _part.Add(new CartesianCoordinateSystem(Origin, Matrix));
    }
}

namespace NXOpen
{
    [Serializable]
    public class ReferenceSet : NXObject
    {
        internal List<NXObject> Members { get; } = new List<NXObject>();

        public void AddObjectsToReferenceSet(NXObject[] objects) => Members.AddRange(objects.Where(o => !Members.Contains(o)));

        public void RemoveObjectsFromReferenceSet(NXObject[] objects) => Members.RemoveAll(objects.Contains);

        public NXObject[] AskMembersInReferenceSet() => Members.Where(m => NXObjectManager.IsAlive(m.Tag)).ToArray();

        internal bool AddComponentsAutomatically { get; private set; }

        /// <summary>
        /// The second flag is ignored in this stub. The host keeps it separately, for components of
        /// newly created parts.
        /// </summary>
        public void SetAddComponentsAutomatically(bool addNewComponents, bool addNewComponentsOfNewParts) => AddComponentsAutomatically = addNewComponents;
    }
}

namespace NXOpen
{
    [Serializable]
    public class DirectionCollection
    {
        private readonly BasePart _part;

        internal DirectionCollection(BasePart part) => _part = part;

        public Direction CreateDirection(Point3d origin, Vector3d vector, SmartObject.UpdateOption update) => _part.Add(new Direction(origin, vector));

        public Direction CreateDirection(Point point, Vector3d vector) => _part.Add(new Direction(point.Coordinates, vector));

        /// <summary>Along a planar face's normal, reversed for Sense.Reverse.</summary>
        public Direction CreateDirection(IParameterizedSurface surface, Sense sense, SmartObject.UpdateOption update)
        {
            var face = (Face)surface;
            return _part.Add(new Direction(face.PlanePoint, sense == Sense.Reverse ? -face.Normal : face.Normal));
        }

        /// <summary>Along the conic's normal, reversed for Sense.Reverse.</summary>
        public Direction CreateDirection(Conic conic, Sense sense, SmartObject.UpdateOption update) =>
            _part.Add(new Direction(conic.CenterPoint, (sense == Sense.Forward ? 1 : -1) * conic.PlacedAxes.AxisZ));
    }

    [Serializable]
    public class PlaneCollection
    {
        private readonly BasePart _part;

        internal PlaneCollection(BasePart part) => _part = part;

        public Plane CreatePlane(Point3d origin, Vector3d normal, SmartObject.UpdateOption update) => _part.Add(new Plane(origin, normal));
    }

    [Serializable]
    public class PointCollection
    {
        private readonly BasePart _part;

        internal PointCollection(BasePart part) => _part = part;

        public Point CreatePoint(Point3d coordinates) => _part.Add(new Point(coordinates));
    }

    [Serializable]
    public class DatumCollection : PartObjects<DisplayableObject>
    {
        internal DatumCollection(BasePart part) : base(part) { }

        public DatumAxis CreateFixedDatumAxis(Point3d start, Point3d end) => Part.Add(new DatumAxis(start, (Snap.Position)end - start));
    }

    [Serializable]
    public class ExpressionCollection : PartObjects<Expression>
    {
        internal ExpressionCollection(BasePart part) : base(part) { }

        public InterpartExpressionsBuilder CreateInterpartExpressionsBuilder() => new InterpartExpressionsBuilder(Part);

        public void Delete(Expression expression) => Part.Remove(expression);

        /// <summary>A new expression of the part, named as the host names them (p0, p1, ...).</summary>
        public Expression CreateSystemExpressionWithUnits(string rightHandSide, Unit unit) =>
            Part.Add(new Expression { Name = "p" + Part.OfType<Expression>().Count(), RightHandSide = rightHandSide, Units = unit });
    }

    /// <summary>Makes in the part expressions of the same names and values as those given, linked to them.</summary>
    [Serializable]
    public class InterpartExpressionsBuilder : Builder
    {
        private readonly BasePart _part;
        private Expression[] _sources = new Expression[0];

        internal InterpartExpressionsBuilder(BasePart part) => _part = part;

        /// <summary>
        /// The names are ignored here, so the linked expressions take the source expressions'
        /// names. In the host, the names given become the names of the new expressions.
        /// </summary>
        public void SetExpressions(Expression[] sources, string[] names) => _sources = sources;

        internal override NXObject CommitObject()
        {
            foreach (Expression source in _sources)
            {
                Expression link = _part.OfType<Expression>().FirstOrDefault(e => e.Name == source.Name) ?? _part.Add(new Expression { Name = source.Name });
                link.RightHandSide = source.RightHandSide;
            }
            return null;
        }
    }
}

namespace NXOpen
{
    public class Layer
    {
        public enum State { WorkLayer, Selectable, Visible, Hidden }

        [Serializable]
        public struct StateInfo
        {
            public int Layer;
            public State State;

            public StateInfo(int layer, State state)
            {
                Layer = layer;
                State = state;
            }
        }
    }
}

namespace NXOpen.Preferences
{
    [Serializable]
    public class PartPreferences
    {
        public WorkPlane Workplane { get; } = new WorkPlane();
    }

    /// <summary>The work plane's grid: kept, nothing is drawn.</summary>
    [Serializable]
    public class WorkPlane
    {
        [Serializable]
        public struct GridSize
        {
            public GridSize(double majorGridSpacing, int minorLinesPerMajor, int snapPointsPerMinor)
            {
                MajorGridSpacing = majorGridSpacing;
                MinorLinesPerMajor = minorLinesPerMajor;
                SnapPointsPerMinor = snapPointsPerMinor;
            }

            public double MajorGridSpacing { get; }
            public int MinorLinesPerMajor { get; }
            public int SnapPointsPerMinor { get; }
        }

        private GridSize _gridSize = new GridSize(1, 1, 1);

        public bool SnapToGrid { get; set; }

        public bool ShowGrid { get; set; }

        public GridSize GetRectangularUniformGridSize() => _gridSize;

        public void SetRectangularUniformGridSize(GridSize gridSize) => _gridSize = gridSize;
    }
}
