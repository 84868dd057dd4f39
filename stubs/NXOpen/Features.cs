// Stand-in for the host CAD system's API (namespaces NXOpen, NXOpen.Features,
// NXOpen.GeometricUtilities): builders and the features they commit. A feature keeps the builder
// that made it, so it holds the values that builder was given; a builder made for an existing
// feature starts from those values and commits back into it. Geometry is made only where the
// values define it plainly (a block's box, an extrude's sweep, a linked body's copy). Written
// only from how src/ calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NXOpen.Assemblies;
using NXOpen.GeometricUtilities;
using NXOpen.Utilities;
using Snap;

namespace NXOpen
{
    [Serializable]
    public abstract class Builder : TaggedObject
    {
        private NXObject _committed;

        public NXObject Commit() => _committed = CommitObject();

        internal abstract NXObject CommitObject();

        public NXObject GetCommittedObject() => _committed;

        public NXObject[] GetCommittedObjects() => _committed == null ? new NXObject[0] : new[] { _committed };

        public void Destroy() => NXObjectManager.Delete(Tag);

        /// <summary>A new builder with this one's values.</summary>
        internal virtual Builder Clone() => (Builder)((Builder)MemberwiseClone()).Retag();
    }

    /// <summary>
    /// A value given as text, as the host's expressions are: a number, the name of another
    /// expression of the part, or "leaf"::name for one of another loaded part.
    /// </summary>
    [Serializable]
    public class Expression : NXObject
    {
        public string RightHandSide { get; set; } = "0";

        public Unit Units { get; set; }

        public double Value
        {
            get
            {
                // Only a plain number or the name of another expression is understood here, unlike
                // NX, which evaluates formulas. A right-hand side such as 2*3 fails this parse and
                // has no "::", so it is looked up as an expression of the owning part named "2*3".
                // None exists, so it throws.
                if (double.TryParse(RightHandSide, NumberStyles.Float, CultureInfo.InvariantCulture, out double value)) return value;
                string[] reference = RightHandSide.Split(new[] { "::" }, StringSplitOptions.None);
                BasePart part = reference.Length == 2 ? Session.GetSession().Parts.FindObject(reference[0].Trim('"')) : OwningPart;
                Expression other = part?.OfType<Expression>().FirstOrDefault(e => e.Name == reference.Last() && e != this);
                return other?.Value ?? throw NXException.Create(1050017);
            }
            set => RightHandSide = value.ToString("R", CultureInfo.InvariantCulture);
        }

        /// <summary>One whose right-hand side is "leaf"::name, naming an expression of another part.</summary>
        public bool IsInterpartExpression => RightHandSide.Contains("::");

        public void GetInterpartExpressionNames(out string partName, out string expressionName)
        {
            string[] reference = RightHandSide.Split(new[] { "::" }, StringSplitOptions.None);
            partName = reference[0].Trim('"');
            expressionName = reference.Last();
        }
    }

    [Serializable]
    public class PlaneTypes
    {
        public enum MethodType { Fixed, Distance }

        public enum AlternateType { One, Two }
    }
}

namespace NXOpen.Features
{
    [Serializable]
    public class FeatureCollection : IEnumerable<Feature>
    {
        private readonly BasePart _part;

        internal FeatureCollection(BasePart part) => _part = part;

        internal BasePart Part => _part;

        public Feature[] ToArray() => _part.OfType<Feature>().ToArray();

        public Feature[] GetFeatures() => ToArray();

        public IEnumerator<Feature> GetEnumerator() => ((IEnumerable<Feature>)ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>By journal identifier, such as "EXTRUDE(3)".</summary>
        public Feature FindObject(string journalIdentifier) =>
            ToArray().FirstOrDefault(f => f.JournalIdentifier == journalIdentifier) ?? throw NXException.Create(3520016);

        /// <summary>
        /// Only the listed features are flagged, and their children keep Suppressed false. NX also
        /// suppresses the features that depend on the ones suppressed.
        /// </summary>
        public void SuppressFeatures(Feature[] features)
        {
            foreach (Feature feature in features) feature.Suppress();
        }

        internal Feature Add(Feature feature)
        {
            feature.Timestamp = _part.OfType<Feature>().Count();
            return _part.Add(feature);
        }

        internal Body AddBody(Feature feature, Body body)
        {
            body.Feature = feature;
            return _part.Add(body);
        }

        /// <summary>A builder for a new feature, or one starting from the values of the given feature.</summary>
        private T Builder<T>(Feature feature) where T : FeatureBuilder, new()
        {
            T builder = feature?.Spec is T spec ? (T)spec.Clone() : new T();
            builder.Features = this;
            builder.Feature = feature;
            Adopt(builder);
            return builder;
        }

        /// <summary>The collectors, sections and expressions a builder holds belong to the part.</summary>
        private void Adopt(object holder)
        {
            foreach (System.Reflection.PropertyInfo property in holder.GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
            {
                if (!typeof(NXObject).IsAssignableFrom(property.PropertyType) || property.GetIndexParameters().Length > 0) continue;
                if (!(property.GetValue(holder) is NXObject nxObject) || nxObject.Owner != null || nxObject is BasePart || nxObject.IsOccurrence) continue;
                nxObject.Owner = _part;
                Adopt(nxObject);
            }
        }

        public BlockFeatureBuilder CreateBlockFeatureBuilder(Feature block) => Builder<BlockFeatureBuilder>(block);

        public ExtrudeBuilder CreateExtrudeBuilder(Feature extrude) => Builder<ExtrudeBuilder>(extrude);

        public ExtractFaceBuilder CreateExtractFaceBuilder(Feature extractFace) => Builder<ExtractFaceBuilder>(extractFace);

        public ChamferBuilder CreateChamferBuilder(Feature chamfer) => Builder<ChamferBuilder>(chamfer);

        public EdgeBlendBuilder CreateEdgeBlendBuilder(Feature edgeBlend) => Builder<EdgeBlendBuilder>(edgeBlend);

        public OffsetFaceBuilder CreateOffsetFaceBuilder(Feature offsetFace) => Builder<OffsetFaceBuilder>(offsetFace);

        public OffsetSurfaceBuilder CreateOffsetSurfaceBuilder(Feature offsetSurface) => Builder<OffsetSurfaceBuilder>(offsetSurface);

        public CylinderBuilder CreateCylinderBuilder(Feature cylinder) => Builder<CylinderBuilder>(cylinder);

        public TubeBuilder CreateTubeBuilder(Feature tube) => Builder<TubeBuilder>(tube);

        public TrimBody2Builder CreateTrimBody2Builder(Feature trimBody) => Builder<TrimBody2Builder>(trimBody);

        public AdmOffsetRegionBuilder CreateAdmOffsetRegionBuilder(Feature offsetRegion) => Builder<AdmOffsetRegionBuilder>(offsetRegion);

        public BooleanBuilder CreateBooleanBuilderUsingCollector(Feature boolean) => Builder<BooleanBuilder>(boolean);

        public DatumCsysBuilder CreateDatumCsysBuilder(Feature datumCsys) => Builder<DatumCsysBuilder>(datumCsys);

        public DatumPlaneBuilder CreateDatumPlaneBuilder(Feature datumPlane) => Builder<DatumPlaneBuilder>(datumPlane);

        public WaveLinkBuilder CreateWaveLinkBuilder(Feature waveLink) => Builder<WaveLinkBuilder>(waveLink);

        public WaveDatumBuilder CreateWaveDatumBuilder(Feature waveDatum) => Builder<WaveDatumBuilder>(waveDatum);

        public DeleteFaceBuilder CreateDeleteFaceBuilder(Feature deleteFace) => Builder<DeleteFaceBuilder>(deleteFace);

        /// <summary>
        /// Only the first object of the array is copied in this stub, and it must be a Feature or
        /// the cast throws. NX takes every feature given.
        /// </summary>
        public CopyPasteBuilder CreateCopyPasteBuilder2(NXObject[] features) => new CopyPasteBuilder((Feature)features[0]);

        /// <summary>
        /// The feature and the undo mark are ignored, and nothing is rolled back here. NX rolls the
        /// part back to the feature for the edit.
        /// </summary>
        public EditWithRollbackManager StartEditWithRollbackManager(Feature feature, Session.UndoMarkId mark) => new EditWithRollbackManager();
    }

    [Serializable]
    public class Feature : NXObject
    {
        public enum BooleanType { Create, Unite, Subtract, Intersect }

        /// <summary>The builder whose values this feature holds.</summary>
        internal FeatureBuilder Spec { get; set; }

        internal List<Feature> Parents { get; } = new List<Feature>();

        internal virtual string TypeName => GetType().Name.ToUpper();

        public int Timestamp { get; internal set; }

        public string FeatureType => TypeName;

        public string JournalIdentifier => $"{TypeName}({Timestamp})";

        public string GetFeatureName() => JournalIdentifier;

        public bool Suppressed { get; private set; }

        public void Suppress() => Suppressed = true;

        /// <summary>Display only: nothing is drawn here.</summary>
        public void Highlight() { }

        public void Unhighlight() { }

        public void Unsuppress() => Suppressed = false;

        public Feature[] GetParents() => Parents.ToArray();

        public Feature[] GetChildren() => OwningPart.OfType<Feature>().Where(f => f.Parents.Contains(this)).ToArray();

        public Feature[] GetAllChildren() => GetChildren().SelectMany(c => new[] { c }.Concat(c.GetAllChildren())).Distinct().ToArray();
    }

    [Serializable]
    public class BodyFeature : Feature
    {
        /// <summary>The feature's own bodies; for a boolean, the targets it changed.</summary>
        public Body[] GetBodies() => Spec is BooleanBuilder boolean
            ? boolean.Targets.Concat(new[] { boolean.Target }).Where(t => t != null).ToArray()
            : OwningPart.OfType<Body>().Where(b => b.Feature == this).ToArray();
    }

    [Serializable]
    public abstract class FeatureBuilder : Builder
    {
        internal FeatureCollection Features;
        internal Feature Feature;

        internal abstract Feature NewFeature();

        /// <summary>Makes the feature's geometry from this builder's values.</summary>
        internal virtual void Build() { }

        /// <summary>Takes the place of the original's section or collector in a pasted copy.</summary>
        internal virtual void Match(NXObject entity) { }

        /// <summary>How many references a pasted copy is matched with.</summary>
        internal virtual int ReferenceCount => 1;

        /// <summary>The feature's single body, made on the first commit.</summary>
        internal Body Body(bool solid = true) => ((BodyFeature)Feature).GetBodies().FirstOrDefault() ?? Features.AddBody(Feature, new Body(solid));

        internal override NXObject CommitObject()
        {
            if (Feature == null) Feature = Features.Add(NewFeature());
            Feature.Spec = this;
            Build();
            return Feature;
        }

        public Feature GetFeature() => Feature;

        public Feature CommitFeature() => (Feature)Commit();
    }

    [Serializable]
    public class Block : BodyFeature { }

    [Serializable]
    public class BlockFeatureBuilder : FeatureBuilder
    {
        public enum Types { OriginAndEdgeLengths, TwoPointsAndHeight, TwoDiagonalPoints }

        private Vector _axisX = Vector.AxisX, _axisY = Vector.AxisY;

        public Types Type { get; set; }

        public Feature.BooleanType BooleanType { get; set; }

        public BooleanOperation BooleanOption { get; } = new BooleanOperation();

        public Point3d Origin { get; set; }

        public Expression Length { get; } = new Expression();
        public Expression Width { get; } = new Expression();
        public Expression Height { get; } = new Expression();

        public void SetLength(string length) => Length.RightHandSide = length;
        public void SetWidth(string width) => Width.RightHandSide = width;
        public void SetHeight(string height) => Height.RightHandSide = height;

        public void SetOriginAndLengths(Point3d origin, string length, string width, string height)
        {
            Origin = origin;
            SetLength(length);
            SetWidth(width);
            SetHeight(height);
        }

        public void SetOrientation(Vector3d axisX, Vector3d axisY)
        {
            _axisX = axisX;
            _axisY = axisY;
        }

        public void GetOrientation(out Vector3d axisX, out Vector3d axisY)
        {
            axisX = _axisX;
            axisY = _axisY;
        }

        internal override Feature NewFeature() => new Block();

        /// <summary>
        /// Type and the boolean settings are not read. Every commit reshapes the feature's own box
        /// from the origin, the two axes and the three lengths. NX would, for a unite, merge the
        /// block into the target bodies instead of leaving it as a separate body.
        /// </summary>
        internal override void Build() => Body().MakeBox(Origin, new Orientation(_axisX, _axisY), Length.Value, Width.Value, Height.Value);
    }

    [Serializable]
    public class Extrude : BodyFeature { }

    [Serializable]
    public class ExtrudeBuilder : FeatureBuilder
    {
        public Section Section { get; set; }

        public Direction Direction { get; set; }

        public Limits Limits { get; } = new Limits();

        public BooleanOperation BooleanOperation { get; } = new BooleanOperation();

        public Offset Offset { get; } = new Offset();

        public FeatureOptions FeatureOptions { get; } = new FeatureOptions();

        public SimpleDraft Draft { get; } = new SimpleDraft();

        public void AllowSelfIntersectingSection(bool allow) { }

        public double DistanceTolerance { get; set; }

        public GeometricUtilities.SmartVolumeProfileBuilder SmartVolumeProfile { get; } = new GeometricUtilities.SmartVolumeProfileBuilder();

        public bool ParentFeatureInternal { get; set; }

        /// <summary>A pasted extrude takes the section (first) and the direction (second) matched.</summary>
        internal override void Match(NXObject entity)
        {
            if (entity is Section section) Section = section;
            if (entity is Direction direction) Direction = direction;
        }

        internal override int ReferenceCount => 2;

        internal override Feature NewFeature() => new Extrude();

        /// <summary>
        /// Only the section, the direction, the two extend values and the body type are read.
        /// Offset, draft, the symmetric option, the extend types and the boolean operation are not
        /// applied. The result is always the feature's own plain sweep, whereas NX applies these
        /// settings and, for a unite or subtract, changes the target bodies.
        /// </summary>
        internal override void Build() =>
            Body(FeatureOptions.BodyType == FeatureOptions.BodyStyle.Solid)
                .MakeExtrusion(Section.Curves, Direction.Vector, Limits.StartExtend.Value.Value, Limits.EndExtend.Value.Value);
    }

    /// <summary>A linked body is a copy of its source bodies as placed in the assembly.</summary>
    [Serializable]
    public class ExtractFace : BodyFeature
    {
        internal override string TypeName
        {
            get
            {
                var spec = (ExtractFaceBuilder)Spec;
                if (spec.ParentPart == ExtractFaceBuilder.ParentPartType.OtherPart) return "LINKED_BODY";
                return spec.Type == ExtractFaceBuilder.ExtractType.Body ? "EXTRACT_BODY" : "EXTRACT_FACE";
            }
        }

        /// <summary>The bodies linked, as they were selected (occurrences for a link from another part).</summary>
        internal Body[] Sources { get; set; } = new Body[0];

        /// <summary>Where the linked component stands, for a link to an occurrence.</summary>
        internal UF.Xform Xform { get; set; }
    }

    [Serializable]
    public class ExtractFaceBuilder : FeatureBuilder
    {
        public enum ParentPartType { WorkPart, OtherPart }

        public enum ExtractType { Face, RegionOfFaces, Body }

        public enum FeatureOptionType { OneFeatureForAllBodies, SeparateFeatureForEachBody }

        public enum FaceOptionType { SingleFace, AdjacentFaces, FaceChain, AllFaces }

        public enum FaceSurfaceType { SameAsOriginal, PolynomialCubic, GeneralBSurface }

        public ParentPartType ParentPart { get; set; }

        public ExtractType Type { get; set; }

        public FeatureOptionType FeatureOption { get; set; }

        public FaceOptionType FaceOption { get; set; }

        public FaceSurfaceType SurfaceType { get; set; }

        public bool Associative { get; set; } = true;

        public bool FixAtCurrentTimestamp { get; set; }

        public bool CopyThreads { get; set; }

        public bool InheritDisplayProperties { get; set; }

        public bool MakePositionIndependent { get; set; }

        /// <summary>Display only: the originals are kept as they are.</summary>
        public bool HideOriginal { get; set; }

        public double AngleTolerance { get; set; }

        /// <summary>The component occurrences the bodies are linked from; the bodies picked are occurrences already.</summary>
        public void SetSourcePartOccurrences(TaggedObject[] sourcePartOccurrences) { }

        public ScCollector ExtractBodyCollector { get; private set; } = new ScCollector();

        public ScCollector FaceChain { get; } = new ScCollector();

        internal override Feature NewFeature() => new ExtractFace();

        internal override void Build()
        {
            var extractFace = (ExtractFace)Feature;
            Body[] sources = ExtractBodyCollector.GetObjects().OfType<Body>().ToArray();
            if (sources.Length == 0) return;
            extractFace.Sources = sources;
            if (sources[0].IsOccurrence) extractFace.Xform = Features.Part.Add(new UF.Xform(sources[0].OwningComponent));
            // Into a work component, the bodies are taken into the work part's own coordinates.
            Assemblies.Component work = Session.GetSession().Parts.WorkComponent;
            Snap.Geom.Transform toPart = work?.Prototype == Features.Part ? work.Placement.Inverse() : Snap.Geom.Transform.Identity;
            Body[] bodies = extractFace.GetBodies();
            for (int i = 0; i < sources.Length; i++)
                (i < bodies.Length ? bodies[i] : Features.AddBody(Feature, new Body(sources[i].IsSolidBody))).CopyFrom(sources[i], toPart);
        }
    }

    [Serializable]
    public class Chamfer : BodyFeature { }

    /// <summary>The edges and values are kept; there is no kernel to cut the corners.</summary>
    [Serializable]
    public class ChamferBuilder : FeatureBuilder
    {
        public enum ChamferOption { SymmetricOffsets, TwoOffsets, OffsetAndAngle }

        public ChamferOption Option { get; set; }

        public double Tolerance { get; set; }

        public string FirstOffset { get; set; }

        public bool ReverseOffsets { get; set; }

        public ScCollector SmartCollector { get; set; }

        internal override Feature NewFeature() => new Chamfer();
    }

    [Serializable]
    public class EdgeBlend : BodyFeature
    {
        internal override string TypeName => "BLEND";
    }

    /// <summary>The chainsets are kept; there is no kernel to round the edges.</summary>
    [Serializable]
    public class EdgeBlendBuilder : FeatureBuilder
    {
        private List<Tuple<ScCollector, Expression>> _chainsets = new List<Tuple<ScCollector, Expression>>();

        /// <summary>The copy gets its own chainset list, so a paste's Match leaves the original's alone.</summary>
        internal override Builder Clone()
        {
            var clone = (EdgeBlendBuilder)base.Clone();
            clone._chainsets = _chainsets.ToList();
            return clone;
        }

        public int AddChainset(ScCollector collector, string radius)
        {
            _chainsets.Add(Tuple.Create(collector, new Expression { RightHandSide = radius }));
            return _chainsets.Count - 1;
        }

        public void GetChainset(int index, out ScCollector collector, out Expression radius)
        {
            collector = _chainsets[index].Item1;
            radius = _chainsets[index].Item2;
        }

        internal override Feature NewFeature() => new EdgeBlend();

        public int GetNumberOfValidChainsets() => _chainsets.Count;

        public enum Overlap { AnyConvexityRollOver, MixedConvexity, AnyConvexity }
        public enum OrderOfBlending { ConvexFirst, ConcaveFirst }
        public enum Setback { SeparateFromCorner, IncludeWithCorner }
        public enum FaceContinuity { Tangent, Curvature }

        public double Tolerance { get; set; }
        public bool AllInstancesOption { get; set; }
        public bool RemoveSelfIntersection { get; set; }
        public bool PatchComplexGeometryAreas { get; set; }
        public bool LimitFailingAreas { get; set; }
        public bool ConvexConcaveY { get; set; }
        public bool RollOverSmoothEdge { get; set; }
        public bool RollOntoEdge { get; set; }
        public bool MoveSharpEdge { get; set; }
        public bool TrimmingOption { get; set; }
        public Overlap OverlapOption { get; set; }
        public OrderOfBlending BlendOrder { get; set; }
        public Setback SetbackOption { get; set; }
        public FaceContinuity BlendFaceContinuity { get; set; }
        public GeometricUtilities.BlendLimitsData LimitsListData { get; } = new GeometricUtilities.BlendLimitsData();

        /// <summary>A pasted blend takes its chainsets' collectors in order.</summary>
        internal override void Match(NXObject entity)
        {
            if (!(entity is ScCollector collector)) return;
            int next = _matched++ % _chainsets.Count;
            _chainsets[next] = Tuple.Create(collector, _chainsets[next].Item2);
        }

        private int _matched;

        internal override int ReferenceCount => _chainsets.Count;
    }

    [Serializable]
    public class OffsetFace : BodyFeature { }

    /// <summary>
    /// This builder gives no Build, and neither do the tube, trim, offset-region, offset-surface
    /// and delete-face builders. Committing one records its values and a feature, but it adds no
    /// body and changes no geometry. NX offsets, trims or removes the faces.
    /// </summary>
    [Serializable]
    public class OffsetFaceBuilder : FeatureBuilder
    {
        public Expression Distance { get; } = new Expression();

        public bool Direction { get; set; }

        public ScCollector FaceCollector { get; private set; } = new ScCollector();

        internal override Feature NewFeature() => new OffsetFace();

        internal override void Match(NXObject entity)
        {
            if (entity is ScCollector collector) FaceCollector = collector;
        }
    }

    [Serializable]
    public class OffsetSurface : BodyFeature { }

    [Serializable]
    public class OffsetSurfaceBuilder : FeatureBuilder
    {
        public enum OutputOptionType { OneFeatureForAllFaces, OneFeatureForEachFace }

        public OutputOptionType OutputOption { get; set; }

        public double Tolerance { get; set; }

        public bool PartialOption { get; set; }

        public FaceSetOffsetList FaceSets { get; } = new FaceSetOffsetList();

        internal override Feature NewFeature() => new OffsetSurface();
    }

    [Serializable]
    public class Cylinder : BodyFeature { }

    [Serializable]
    public class CylinderBuilder : FeatureBuilder
    {
        public enum Types { AxisDiameterAndHeight, ArcAndHeight }

        /// <summary>
        /// Type is kept but never read. Build always sweeps a circle from the origin, direction,
        /// diameter and height, so an arc-and-height cylinder is not made from an arc here.
        /// </summary>
        public Types Type { get; set; }

        public BooleanOperation BooleanOption { get; } = new BooleanOperation();

        public Expression Diameter { get; } = new Expression();

        public Expression Height { get; } = new Expression();

        public Point3d Origin { get; set; }

        public Vector3d Direction { get; set; }

        internal override Feature NewFeature() => new Cylinder();

        /// <summary>A circle of the diameter about the origin, normal to the direction, swept along it by the height.</summary>
        internal override void Build() =>
            Body().MakeExtrusion(new Curve[] { new Arc(Origin, new Orientation((Vector)Direction), Diameter.Value / 2, 0, 2 * Math.PI) }, Direction, 0, Height.Value);
    }

    [Serializable]
    public class Tube : BodyFeature { }

    [Serializable]
    public class TubeBuilder : FeatureBuilder
    {
        public enum Output { MultipleSegments, SingleSegment }

        public double Tolerance { get; set; }

        public Output OutputOption { get; set; }

        public Section PathSection { get; } = new Section();

        public Expression OuterDiameter { get; } = new Expression();

        public Expression InnerDiameter { get; } = new Expression();

        internal override Feature NewFeature() => new Tube();
    }

    [Serializable]
    public class TrimBody2 : BodyFeature { }

    [Serializable]
    public class TrimBody2Builder : FeatureBuilder
    {
        public double Tolerance { get; set; }

        public BooleanToolBuilder BooleanTool { get; } = new BooleanToolBuilder();

        public ScCollector TargetBodyCollector { get; set; }

        internal override Feature NewFeature() => new TrimBody2();
    }

    [Serializable]
    public class OffsetRegion : BodyFeature { }

    [Serializable]
    public class AdmOffsetRegionBuilder : FeatureBuilder
    {
        public FaceRecognitionBuilder FaceToOffset { get; } = new FaceRecognitionBuilder();

        public Expression Distance { get; } = new Expression();

        internal override Feature NewFeature() => new OffsetRegion();
    }

    /// <summary>The target is kept and the tools recorded; there is no kernel to combine them.</summary>
    [Serializable]
    public class BooleanFeature : BodyFeature { }

    [Serializable]
    public class SelectBodyList : SelectList<Body> { }

    /// <summary>Which regions of the targets are kept: the whole targets here.</summary>
    [Serializable]
    public class BooleanRegionSelectBuilder
    {
        public void AssignTargets(TaggedObject[] targets) { }
    }

    [Serializable]
    public class FeatureGroup : Feature
    {
        internal List<Feature> Members { get; } = new List<Feature>();

        /// <summary>
        /// Both flags are ignored: the features are only appended to the member list and are not
        /// moved in the part's feature order. NX relocates them when asked.
        /// </summary>
        public void AddMembersWithRelocation(Feature[] features, bool relocateToGroup, bool afterGroup) => Members.AddRange(features);
    }

    [Serializable]
    public class BooleanBuilder : FeatureBuilder
    {
        public Feature.BooleanType Operation { get; set; }

        public double Tolerance { get; set; }

        public Body Target { get; set; }

        public SelectBodyList Targets { get; } = new SelectBodyList();

        public BooleanRegionSelectBuilder BooleanRegionSelect { get; } = new BooleanRegionSelectBuilder();

        public ScCollector ToolBodyCollector { get; set; } = new ScCollector();

        internal override Feature NewFeature() => new BooleanFeature();

        internal override void Build()
        {
            foreach (Body target in Targets.Concat(new[] { Target }).Where(t => t != null))
                Feature.Parents.AddRange(target.GetFeatures().Except(Feature.Parents));
        }
    }

    [Serializable]
    public class DatumCsys : Feature
    {
        internal override string TypeName => "DATUM_CSYS";

        internal CartesianCoordinateSystem Csys;
        internal Point Origin;
        internal DatumAxis[] Axes;
        internal DatumPlane[] Planes;
    }

    /// <summary>Makes a coordinate system with its three axes and three planes (XY, YZ, XZ).</summary>
    [Serializable]
    public class DatumCsysBuilder : FeatureBuilder
    {
        public CartesianCoordinateSystem Csys { get; set; }

        internal override Feature NewFeature() => new DatumCsys();

        internal override void Build()
        {
            var datumCsys = (DatumCsys)Feature;
            BasePart part = datumCsys.OwningPart;
            Position origin = Csys.Origin;
            Orientation axes = Csys.PlacedOrientation;
            datumCsys.Csys = part.Add(new CartesianCoordinateSystem(origin, axes));
            datumCsys.Origin = part.Add(new Point(origin));
            datumCsys.Axes = new[] { axes.AxisX, axes.AxisY, axes.AxisZ }.Select(a => part.Add(new DatumAxis(origin, a))).ToArray();
            datumCsys.Planes = new[] { axes.AxisZ, axes.AxisX, axes.AxisY }.Select(n => part.Add(new DatumPlane(origin, n))).ToArray();
        }
    }

    [Serializable]
    public class DatumPlaneFeature : Feature
    {
        public DatumPlane DatumPlane { get; internal set; }
    }

    /// <summary>Makes a datum plane where its plane evaluates to.</summary>
    [Serializable]
    public class DatumPlaneBuilder : FeatureBuilder
    {
        internal Plane Plane { get; } = new Plane(new Position(), Vector.AxisZ);

        public bool ResizeDuringUpdate { get; set; }

        public Plane GetPlane() => Plane;

        internal override Feature NewFeature() => new DatumPlaneFeature();

        internal override void Build()
        {
            var feature = (DatumPlaneFeature)Feature;
            Plane.Evaluate();
            if (feature.DatumPlane != null) NXObjectManager.Delete(feature.DatumPlane.Tag);
            feature.DatumPlane = Features.Part.Add(new DatumPlane(Plane.Origin, Plane.Normal));
        }
    }

    [Serializable]
    public class WaveDatum : Feature { }

    [Serializable]
    public class WaveDatumBuilder : FeatureBuilder
    {
        public enum ParentPartType { WorkPart, OtherPart }

        public bool Associative { get; set; }

        public ParentPartType ParentPart { get; set; }

        public SelectNXObjectList Datums { get; } = new SelectNXObjectList();

        /// <summary>
        /// No Build is given, so committing a datum link makes a WaveDatum feature that copies none
        /// of the selected datums. NX creates the linked datums in the work part.
        /// </summary>
        internal override Feature NewFeature() => new WaveDatum();
    }

    [Serializable]
    public class CompositeCurve : Feature { }

    [Serializable]
    public class CompositeCurveBuilder
    {
        public Section Section { get; } = new Section();
    }

    [Serializable]
    public class WaveLinkBuilder : FeatureBuilder
    {
        public enum Types { BodyLink, CurveLink, DatumLink, CompositeCurve }

        public Types Type { get; set; } = Types.CompositeCurve;

        public WaveDatumBuilder WaveDatumBuilder { get; } = new WaveDatumBuilder();

        public CompositeCurveBuilder CompositeCurveBuilder { get; } = new CompositeCurveBuilder();

        public ExtractFaceBuilder ExtractFaceBuilder { get; } = new ExtractFaceBuilder();

        public bool CopyThreads { get; set; }

        internal override Feature NewFeature() => Type == Types.DatumLink ? (Feature)new WaveDatum() : new CompositeCurve();

        /// <summary>A body link is the linked body its extract-face builder makes.</summary>
        internal override NXObject CommitObject()
        {
            if (Type != Types.BodyLink) return base.CommitObject();
            ExtractFaceBuilder.Features = Features;
            return Feature = (Feature)ExtractFaceBuilder.CommitObject();
        }
    }

    [Serializable]
    public class DeleteFace : BodyFeature { }

    [Serializable]
    public class DeleteFaceBuilder : FeatureBuilder
    {
        public ScCollector FaceCollector { get; } = new ScCollector();

        internal override Feature NewFeature() => new DeleteFace();
    }

    [Serializable]
    public class SelectNXObjectList : SelectList<NXObject> { }
}

namespace NXOpen.GeometricUtilities
{
    [Serializable]
    public class BooleanOperation
    {
        public enum BooleanType { Create, Unite, Subtract, Intersect }

        public BooleanType Type { get; set; }

        internal Body[] TargetBodies { get; private set; } = new Body[0];

        public void SetTargetBodies(Body[] bodies) => TargetBodies = bodies.Where(b => b != null).ToArray();
    }

    [Serializable]
    public class Extend
    {
        public enum ExtendType { Value, Symmetric, UntilNext, UntilSelected, ThroughAll }

        public ExtendType TrimType { get; set; }

        public Expression Value { get; } = new Expression();
    }

    [Serializable]
    public class Limits
    {
        public bool SymmetricOption { get; set; }

        public Extend StartExtend { get; } = new Extend();

        public Extend EndExtend { get; } = new Extend();
    }

    public enum Type { NoOffset, SingleSided, TwoSided, Symmetric }

    [Serializable]
    public class Offset
    {
        public Type Option { get; set; }

        public Expression StartOffset { get; } = new Expression();

        public Expression EndOffset { get; } = new Expression();
    }

    [Serializable]
    public class BlendLimitsData { }

    [Serializable]
    public class SmartVolumeProfileBuilder
    {
        public enum CloseProfileRuleType { Fci, Fcu }

        public bool OpenProfileSmartVolumeOption { get; set; }

        public CloseProfileRuleType CloseProfileRule { get; set; }
    }

    [Serializable]
    public class FacePlaneSelectionBuilder { }

    public class FacePlaneSelectionBuilderDataCollection
    {
        public FacePlaneSelectionBuilder Create() => new FacePlaneSelectionBuilder();

        public void Destroy(FacePlaneSelectionBuilder builder) { }
    }

    [Serializable]
    public class FeatureOptions
    {
        public enum BodyStyle { Solid, Sheet }

        public BodyStyle BodyType { get; set; }
    }

    [Serializable]
    public class SimpleDraft
    {
        public enum SimpleDraftType { NoDraft, SimpleFromProfile, SimpleFromStart }

        public SimpleDraftType DraftOption { get; set; }

        public Expression FrontDraftAngle { get; } = new Expression();

        public Expression BackDraftAngle { get; } = new Expression();
    }

    [Serializable]
    public class FaceSetOffset : TaggedObject
    {
        internal FaceSetOffset(string offset, ScCollector faces)
        {
            Offset = offset;
            Faces = faces;
        }

        internal string Offset { get; }
        internal ScCollector Faces { get; }
    }

    [Serializable]
    public class FaceSetOffsetList
    {
        private readonly List<FaceSetOffset> _faceSets = new List<FaceSetOffset>();

        public void Append(FaceSetOffset faceSet) => _faceSets.Add(faceSet);
    }

    [Serializable]
    public class FaceSetOffsetCollection
    {
        /// <summary>
        /// reverseDirection and index are dropped, so no face set made here is reversed. NX offsets
        /// a reversed set the other way.
        /// </summary>
        public FaceSetOffset CreateFaceSet(string offset, ScCollector faces, bool reverseDirection, int index) => new FaceSetOffset(offset, faces);
    }

    [Serializable]
    public class FacePlaneToolBuilder
    {
        public FaceRecognitionBuilder ToolFaces { get; } = new FaceRecognitionBuilder();
    }

    [Serializable]
    public class ExtrudeRevolveToolBuilder
    {
        public Section ToolSection { get; } = new Section();
    }

    [Serializable]
    public class BooleanToolBuilder
    {
        public ExtrudeRevolveToolBuilder ExtrudeRevolveTool { get; } = new ExtrudeRevolveToolBuilder();

        public FacePlaneToolBuilder FacePlaneTool { get; } = new FacePlaneToolBuilder();
    }

    [Serializable]
    public class FaceRecognitionBuilder
    {
        public int RelationScope { get; set; }

        public ScCollector FaceCollector { get; } = new ScCollector();
    }
}
