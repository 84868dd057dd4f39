// Stand-in for the host CAD system's API (namespace NXOpen): selection intent rules, collectors
// and sections. A rule keeps what it was given and resolves to the objects it names; chains and
// tangent sets follow plain geometry (shared end points, equal directions). Written only from how
// src/ calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Features;
using Snap;

namespace NXOpen
{
    [Serializable]
    public abstract class SelectionIntentRule : TaggedObject
    {
        public enum RuleType { EdgeDumb, EdgeChain, EdgeTangent, FaceDumb, FaceTangent, BodyDumb, BodyFeature, CurveDumb, CurveChain, EdgeMultipleSeedTangent, ApparentChaining, EdgeBoundary, FaceDatum }

        public abstract RuleType Type { get; }

        internal abstract IEnumerable<TaggedObject> Objects { get; }

        internal static bool Near(Position a, Position b, double tolerance) => Vector.Norm(a - b) <= tolerance;
    }

    [Serializable]
    public class CurveDumbRule : SelectionIntentRule
    {
        private readonly IBaseCurve[] _curves;

        internal CurveDumbRule(IBaseCurve[] curves) => _curves = curves.ToArray();

        public override RuleType Type => RuleType.CurveDumb;

        internal override IEnumerable<TaggedObject> Objects => _curves.Cast<TaggedObject>();

        public void GetData(out Curve[] curves) => curves = _curves.OfType<Curve>().ToArray();
    }

    [Serializable]
    public class EdgeDumbRule : SelectionIntentRule
    {
        private readonly Edge[] _edges;

        internal EdgeDumbRule(Edge[] edges) => _edges = edges;

        public override RuleType Type => RuleType.EdgeDumb;

        internal override IEnumerable<TaggedObject> Objects => _edges;

        public void GetData(out Edge[] edges) => edges = _edges.ToArray();
    }

    /// <summary>The edges bounding the faces.</summary>
    [Serializable]
    public class EdgeBoundaryRule : SelectionIntentRule
    {
        private readonly Face[] _faces;

        internal EdgeBoundaryRule(Face[] faces) => _faces = faces;

        public override RuleType Type => RuleType.EdgeBoundary;

        internal override IEnumerable<TaggedObject> Objects => _faces.SelectMany(face => face.GetEdges()).Distinct();

        public void GetData(out Face[] faces) => faces = _faces.ToArray();
    }

    [Serializable]
    public class FaceDumbRule : SelectionIntentRule
    {
        private readonly Face[] _faces;

        internal FaceDumbRule(Face[] faces) => _faces = faces;

        public override RuleType Type => RuleType.FaceDumb;

        internal override IEnumerable<TaggedObject> Objects => _faces;

        public void GetData(out Face[] faces) => faces = _faces.ToArray();
    }

    [Serializable]
    public class BodyDumbRule : SelectionIntentRule
    {
        private readonly Body[] _bodies;
        private readonly bool _includeSheetBodies;

        internal BodyDumbRule(Body[] bodies, bool includeSheetBodies)
        {
            _bodies = bodies;
            _includeSheetBodies = includeSheetBodies;
        }

        public override RuleType Type => RuleType.BodyDumb;

        internal override IEnumerable<TaggedObject> Objects => _bodies.Where(b => _includeSheetBodies || b.IsSolidBody);

        public void GetData(out Body[] bodies) => bodies = _bodies.ToArray();
    }

    [Serializable]
    public class BodyFeatureRule : SelectionIntentRule
    {
        private readonly Feature[] _features;
        private readonly bool _includeSheetBodies;
        private readonly Assemblies.Component _occurrence;

        internal BodyFeatureRule(Feature[] features, bool includeSheetBodies, DisplayableObject partOccurrence)
        {
            _features = features;
            _includeSheetBodies = includeSheetBodies;
            _occurrence = partOccurrence as Assemblies.Component;
        }

        public override RuleType Type => RuleType.BodyFeature;

        internal override IEnumerable<TaggedObject> Objects => _features.OfType<BodyFeature>().SelectMany(f => f.GetBodies())
            .Where(b => _includeSheetBodies || b.IsSolidBody)
            .Select(b => _occurrence == null ? b : (Body)_occurrence.FindOccurrence(b));
    }

    [Serializable]
    public class CurveChainRule : SelectionIntentRule
    {
        private readonly Curve _seed, _end;
        private readonly bool _isFromSeedStart;
        private readonly double _gapTolerance;

        internal CurveChainRule(Curve seed, Curve end, bool isFromSeedStart, double gapTolerance)
        {
            _seed = seed;
            _end = end;
            _isFromSeedStart = isFromSeedStart;
            _gapTolerance = gapTolerance;
        }

        public override RuleType Type => RuleType.CurveChain;

        /// <summary>The seed and the curves of its part joined to it end to end, up to the end curve.</summary>
        internal override IEnumerable<TaggedObject> Objects
        {
            get
            {
                var chain = new List<Curve> { _seed };
                Curve[] curves = _seed.OwningPart.OfType<Curve>().ToArray();
                // Growth runs from both ends of every curve already in the chain, ignoring the
                // direction flag that NX follows from the seed.
                for (bool grown = true; grown && (_end == null || _end == _seed || !chain.Contains(_end));)
                {
                    grown = false;
                    foreach (Curve curve in curves.Except(chain).ToArray())
                        if (chain.Any(c => new[] { c.Start, c.End }.Any(p => Near(p, curve.Start, _gapTolerance) || Near(p, curve.End, _gapTolerance))))
                        {
                            chain.Add(curve);
                            grown = true;
                        }
                }
                return chain;
            }
        }

        public void GetData(out Curve startCurve, out Curve endCurve, out bool isFromStart, out double gapTolerance)
        {
            startCurve = _seed;
            endCurve = _end;
            isFromStart = _isFromSeedStart;
            gapTolerance = _gapTolerance;
        }
    }

    /// <summary>Edges joined end to end to the seeds in the same direction, within the angle tolerance in degrees.</summary>
    [Serializable]
    public class EdgeMultipleSeedTangentRule : SelectionIntentRule
    {
        private readonly Edge[] _seeds;
        private readonly double _angleTolerance;
        private readonly bool _hasSameConvexity;

        internal EdgeMultipleSeedTangentRule(Edge[] seeds, double angleTolerance, bool hasSameConvexity)
        {
            _seeds = seeds;
            _angleTolerance = angleTolerance;
            _hasSameConvexity = hasSameConvexity;
        }

        public override RuleType Type => RuleType.EdgeMultipleSeedTangent;

        /// <summary>
        /// The convexity flag plays no part here, unlike NX, where it keeps the chain to edges of
        /// the same convexity as the seeds.
        /// </summary>
        internal override IEnumerable<TaggedObject> Objects => _seeds.SelectMany(seed => TangentChain(seed, _angleTolerance)).Distinct();

        internal static IEnumerable<Edge> TangentChain(Edge seed, double angleTolerance)
        {
            var chain = new List<Edge> { seed };
            Edge[] edges = seed.GetBody().GetEdges();
            bool Tangent(Edge a, Edge b) =>
                (Near(a.End, b.Start, 1e-6) || Near(a.Start, b.End, 1e-6) || Near(a.Start, b.Start, 1e-6) || Near(a.End, b.End, 1e-6)) &&
                Math.Min(Vector.Angle(a.End - a.Start, b.End - b.Start), Vector.Angle(a.End - a.Start, b.Start - b.End)) <= angleTolerance;
            for (bool grown = true; grown;)
            {
                grown = false;
                foreach (Edge edge in edges.Except(chain).ToArray())
                    if (chain.Any(c => Tangent(c, edge)))
                    {
                        chain.Add(edge);
                        grown = true;
                    }
            }
            return chain;
        }

        public void GetData(out Edge[] seeds, out double angleTolerance, out bool hasSameConvexity)
        {
            seeds = _seeds.ToArray();
            angleTolerance = _angleTolerance;
            hasSameConvexity = _hasSameConvexity;
        }
    }

    [Serializable]
    public class EdgeTangentRule : SelectionIntentRule
    {
        private readonly Edge _start;
        private readonly double _angleTolerance;

        internal EdgeTangentRule(Edge start, double angleTolerance)
        {
            _start = start;
            _angleTolerance = angleTolerance;
        }

        public override RuleType Type => RuleType.EdgeTangent;

        internal override IEnumerable<TaggedObject> Objects => EdgeMultipleSeedTangentRule.TangentChain(_start, _angleTolerance);
    }

    /// <summary>The seed and the planar faces next to it facing the same way, within the angle tolerance in degrees.</summary>
    [Serializable]
    public class FaceTangentRule : SelectionIntentRule
    {
        private readonly Face _seed;
        private readonly Face[] _boundaryFaces;
        private readonly double _angleTolerance;

        internal FaceTangentRule(Face seed, Face[] boundaryFaces, double angleTolerance)
        {
            _seed = seed;
            _boundaryFaces = boundaryFaces;
            _angleTolerance = angleTolerance;
        }

        public override RuleType Type => RuleType.FaceTangent;

        internal override IEnumerable<TaggedObject> Objects
        {
            get
            {
                var faces = new List<Face> { _seed };
                for (bool grown = true; grown;)
                {
                    grown = false;
                    foreach (Face face in faces.SelectMany(f => f.GetEdges().SelectMany(e => e.GetFaces())).Except(faces).Except(_boundaryFaces).ToArray())
                        if (faces.Any(f => f.GetEdges().Intersect(face.GetEdges()).Any() && Vector.Angle(f.Normal, face.Normal) <= _angleTolerance))
                        {
                            faces.Add(face);
                            grown = true;
                        }
                }
                return faces;
            }
        }
    }

    [Serializable]
    public class FaceDatumRule : SelectionIntentRule
    {
        private readonly DatumPlane[] _planes;

        internal FaceDatumRule(DatumPlane[] planes) => _planes = planes;

        public override RuleType Type => RuleType.FaceDatum;

        internal override IEnumerable<TaggedObject> Objects => _planes;
    }

    [Serializable]
    public class EdgeChainRule : SelectionIntentRule
    {
        private readonly Edge _start, _end;
        private readonly bool _isFromStart;

        internal EdgeChainRule(Edge start, Edge end, bool isFromStart)
        {
            _start = start;
            _end = end;
            _isFromStart = isFromStart;
        }

        public override RuleType Type => RuleType.EdgeChain;

        /// <summary>
        /// NX chains connected edges from the start edge towards the end edge; this stub takes
        /// every edge that TangentChain reaches with a 180-degree tolerance, which is any edge
        /// sharing an end point with the chain, ignoring the end edge and the direction.
        /// </summary>
        internal override IEnumerable<TaggedObject> Objects => EdgeMultipleSeedTangentRule.TangentChain(_start, 180);

        public void GetData(out Edge startEdge, out Edge endEdge, out bool isFromStart)
        {
            startEdge = _start;
            endEdge = _end;
            isFromStart = _isFromStart;
        }
    }

    public enum ApparentChainingRuleType { }

    public enum ApparentChainingRuleSelection { }

    /// <summary>The curves chained to the seed end to end within the chaining tolerance, as the view shows them.</summary>
    [Serializable]
    public class ApparentChainingRule : SelectionIntentRule
    {
        private readonly CurveChainRule _chain;

        internal ApparentChainingRule(Curve seed, double chainingTolerance) => _chain = new CurveChainRule(seed, null, true, chainingTolerance);

        public override RuleType Type => RuleType.ApparentChaining;

        internal override IEnumerable<TaggedObject> Objects => _chain.Objects;
    }

    [Serializable]
    public class ScRuleFactory
    {
        /// <summary>
        /// The view, method, selection and angle tolerance are ignored in this stub, so the chain
        /// is built end to end in model space, while NX chains the curves as they appear in the
        /// view.
        /// </summary>
        public ApparentChainingRule CreateRuleApparentChaining(ICurve seedCurve, View view, ApparentChainingRuleType method, ApparentChainingRuleSelection selection, double chainingTolerance, double angleTolerance) =>
            new ApparentChainingRule((Curve)seedCurve, chainingTolerance);

        public CurveDumbRule CreateRuleCurveDumb(Curve[] curves) => new CurveDumbRule(curves);

        public EdgeBoundaryRule CreateRuleEdgeBoundary(Face[] faces) => new EdgeBoundaryRule(faces);

        public CurveDumbRule CreateRuleBaseCurveDumb(IBaseCurve[] curves) => new CurveDumbRule(curves);

        public EdgeDumbRule CreateRuleEdgeDumb(Edge[] edges) => new EdgeDumbRule(edges);

        public FaceDumbRule CreateRuleFaceDumb(Face[] faces) => new FaceDumbRule(faces);

        public BodyDumbRule CreateRuleBodyDumb(Body[] bodies) => new BodyDumbRule(bodies, false);

        public BodyDumbRule CreateRuleBodyDumb(Body[] bodies, bool includeSheetBodies) => new BodyDumbRule(bodies, includeSheetBodies);

        public BodyFeatureRule CreateRuleBodyFeature(Feature[] features) => new BodyFeatureRule(features, false, null);

        public BodyFeatureRule CreateRuleBodyFeature(Feature[] features, bool includeSheetBodies) => new BodyFeatureRule(features, includeSheetBodies, null);

        public BodyFeatureRule CreateRuleBodyFeature(Feature[] features, DisplayableObject partOccurrence) => new BodyFeatureRule(features, false, partOccurrence);

        public BodyFeatureRule CreateRuleBodyFeature(Feature[] features, bool includeSheetBodies, DisplayableObject partOccurrence) =>
            new BodyFeatureRule(features, includeSheetBodies, partOccurrence);

        public CurveChainRule CreateRuleCurveChain(ICurve seedCurve, ICurve endCurve, bool isFromSeedStart, double gapTolerance) =>
            new CurveChainRule((Curve)seedCurve, (Curve)endCurve, isFromSeedStart, gapTolerance);

        public EdgeMultipleSeedTangentRule CreateRuleEdgeMultipleSeedTangent(Edge[] seedEdges, double angleTolerance, bool hasSameConvexity) =>
            new EdgeMultipleSeedTangentRule(seedEdges, angleTolerance, hasSameConvexity);

        /// <summary>
        /// The end edge, direction, convexity and laminar flags are ignored here, so the chain is
        /// not cut at the end edge as it is in NX.
        /// </summary>
        public EdgeTangentRule CreateRuleEdgeTangent(Edge startEdge, Edge endEdge, bool isFromStart, double angleTolerance, bool hasSameConvexity, bool allowLaminarEdge) =>
            new EdgeTangentRule(startEdge, angleTolerance);

        public FaceTangentRule CreateRuleFaceTangent(Face seedFace, Face[] boundaryFaces, double angleTolerance) =>
            new FaceTangentRule(seedFace, boundaryFaces, angleTolerance);

        public FaceDatumRule CreateRuleFaceDatum(DatumPlane[] planes) => new FaceDatumRule(planes);
    }

    /// <summary>The objects the rules name, less the negated ones.</summary>
    [Serializable]
    public class ScCollector : NXObject
    {
        private SelectionIntentRule[] _rules = new SelectionIntentRule[0];
        private DisplayableObject[] _negated = new DisplayableObject[0];

        public void ReplaceRules(SelectionIntentRule[] rules, bool createRulesWoUpdate) => ReplaceRules(rules, new DisplayableObject[0], createRulesWoUpdate);

        public void ReplaceRules(SelectionIntentRule[] rules, DisplayableObject[] negatedEntities, bool createRulesWoUpdate)
        {
            _rules = rules.ToArray();
            _negated = negatedEntities ?? new DisplayableObject[0];
        }

        public void GetRules(out SelectionIntentRule[] rules) => rules = _rules.ToArray();

        public TaggedObject[] GetObjects() => _rules.SelectMany(r => r.Objects).Distinct().Except(_negated).ToArray();
    }

    [Serializable]
    public class ScCollectorCollection
    {
        private readonly BasePart _part;

        internal ScCollectorCollection(BasePart part) => _part = part;

        public ScCollector CreateCollector() => _part.Add(new ScCollector());
    }

    [Serializable]
    public class SectionElementData
    {
        private readonly Curve _curve;

        internal SectionElementData(Curve curve) => _curve = curve;

        public void GetSectionElementData1(out DisplayableObject element, out Point3d startPoint, out Point3d arcMidPoint, out Point3d endPoint, out Point3d center)
        {
            element = _curve;
            startPoint = _curve.Start;
            endPoint = _curve.End;
            center = _curve is Conic conic ? conic.CenterPoint : new Point3d();
            // This is always the origin in this stub, whereas NX gives the mid point of an arc
            // element.
            arcMidPoint = new Point3d();
        }
    }

    /// <summary>The rules added to a section in one call.</summary>
    [Serializable]
    public class SectionData
    {
        private readonly SelectionIntentRule[] _rules;

        internal SectionData(SelectionIntentRule[] rules) => _rules = rules;

        public void GetRules(out SelectionIntentRule[] rules) => rules = _rules.ToArray();

        public void GetSectionElementsData(out SectionElementData[] elements) =>
            elements = _rules.SelectMany(r => r.Objects).OfType<Curve>().Select(c => new SectionElementData(c)).ToArray();
    }

    [Serializable]
    public class Section : NXObject
    {
        public enum Mode { Create, Edit, Remove }

        public enum AllowTypes { OnlyCurves, OnlyPoints, CurvesAndPoints }

        internal List<SectionData> Data { get; } = new List<SectionData>();

        public double DistanceTolerance { get; set; }

        public double ChainingTolerance { get; set; }

        internal Curve[] Curves => Data.SelectMany(d => { d.GetRules(out SelectionIntentRule[] rules); return rules; }).SelectMany(r => r.Objects).OfType<Curve>().Distinct().ToArray();

        /// <summary>
        /// The seed, connectors, help point and mode are ignored, and every call appends the rules
        /// as a new entry, unlike NX, which uses the seed and connectors to order and join the
        /// section.
        /// </summary>
        public void AddToSection(SelectionIntentRule[] rules, NXObject seed, NXObject startConnector, NXObject endConnector, Point3d helpPoint, Mode mode) =>
            Data.Add(new SectionData(rules));

        public void AddToSection(SelectionIntentRule[] rules, NXObject seed, NXObject startConnector, NXObject endConnector, Point3d helpPoint, Mode mode, bool chainWithinFeature) =>
            Data.Add(new SectionData(rules));

        public void GetSectionData(out SectionData[] data) => data = Data.ToArray();

        /// <summary>
        /// This does nothing here, so no entity type is filtered out of the section, unlike NX.
        /// </summary>
        public void SetAllowedEntityTypes(AllowTypes types) { }

        public void AllowSelfIntersection(bool allow) { }
    }

    [Serializable]
    public class SectionCollection
    {
        private readonly BasePart _part;

        internal SectionCollection(BasePart part) => _part = part;

        public Section CreateSection() => _part.Add(new Section());

        /// <summary>
        /// The angle tolerance is dropped in this stub, while NX keeps it on the section.
        /// </summary>
        public Section CreateSection(double chainingTolerance, double distanceTolerance, double angleTolerance)
        {
            Section section = CreateSection();
            section.ChainingTolerance = chainingTolerance;
            section.DistanceTolerance = distanceTolerance;
            return section;
        }

        public Section CreateSection(Curve curve)
        {
            Section section = CreateSection();
            section.Data.Add(new SectionData(new SelectionIntentRule[] { new CurveDumbRule(new IBaseCurve[] { curve }) }));
            return section;
        }
    }
}
