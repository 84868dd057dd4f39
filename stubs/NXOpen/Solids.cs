// Stand-in for the host CAD system's API (namespace NXOpen): bodies, faces and edges as plain
// data, with no modelling kernel. A body holds the faces and edges its feature gave it; an
// occurrence's faces and edges are the occurrences of its prototype's. Written only from how src/
// calls it.
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen.Features;
using Snap;

namespace NXOpen
{
    [Serializable]
    public class Body : DisplayableObject
    {
        internal List<Face> Faces { get; } = new List<Face>();
        internal List<Edge> Edges { get; } = new List<Edge>();

        internal Feature Feature { get; set; }

        internal Body(bool isSolid = true) => IsSolidBody = isSolid;

        /// <summary>A body read from a part file takes back its faces and edges.</summary>
        [System.Runtime.Serialization.OnDeserialized]
        private void OnRead(System.Runtime.Serialization.StreamingContext context)
        {
            Faces.ForEach(f => f._body = this);
            Edges.ForEach(e => e._body = this);
        }

        private Body Proto => (Body)Prototype;

        public bool IsSolidBody { get; }

        public bool IsSheetBody => !IsSolidBody;

        public Face[] GetFaces() => IsOccurrence ? Proto.GetFaces().Select(f => (Face)OwningComponent.FindOccurrence(f)).ToArray() : Faces.ToArray();

        public Edge[] GetEdges() => IsOccurrence ? Proto.GetEdges().Select(e => (Edge)OwningComponent.FindOccurrence(e)).ToArray() : Edges.ToArray();

        public Feature[] GetFeatures() => Proto.Feature == null ? new Feature[0] : new[] { Proto.Feature };

        /// <summary>The corners of the body's edges, placed.</summary>
        internal Position[] Corners => GetEdges().SelectMany(e => new[] { e.Start, e.End }).ToArray();

        /// <summary>A block: six planar faces and twelve linear edges.</summary>
        internal void MakeBox(Position origin, Orientation orientation, double length, double width, double height)
        {
            Faces.Clear();
            Edges.Clear();
            Vector[] size = { length * orientation.AxisX, width * orientation.AxisY, height * orientation.AxisZ };
            Vector[] axes = { orientation.AxisX, orientation.AxisY, orientation.AxisZ };
            var corners = new Position[8];
            for (int i = 0; i < 8; i++)
                corners[i] = origin + ((i & 1) == 1 ? size[0] : new Vector()) + ((i & 2) == 2 ? size[1] : new Vector()) + ((i & 4) == 4 ? size[2] : new Vector());
            for (int axis = 0; axis < 3; axis++)
                for (int side = 0; side < 2; side++)
                    Faces.Add(new Face(this, Face.FaceType.Planar, side == 0 ? origin : origin + size[axis], side == 0 ? -axes[axis] : axes[axis]));
            for (int i = 0; i < 8; i++)
                for (int axis = 0; axis < 3; axis++)
                {
                    int bit = 1 << axis;
                    if ((i & bit) != 0) continue;
                    var edge = new Edge(this, Edge.EdgeType.Linear, new Line(corners[i], corners[i | bit]));
                    Edges.Add(edge);
                    // The edge lies on the faces of the two other axes at its corner's sides.
                    for (int other = 0; other < 3; other++)
                        if (other != axis)
                            Faces[other * 2 + ((i & (1 << other)) == 0 ? 0 : 1)].Edges.Add(edge);
                }
        }
    }

    internal static class BodyGeometry
    {
        /// <summary>A copy of the body as it stands (placed, for an occurrence), moved by the transform, with the same faces and edges.</summary>
        internal static void CopyFrom(this Body body, Body source, Snap.Geom.Transform transform)
        {
            body.Faces.Clear();
            body.Edges.Clear();
            var edges = source.GetEdges().ToDictionary(e => e, e => new Edge(body, e.SolidEdgeType, e.Shape.CopyMoved(transform)));
            body.Edges.AddRange(edges.Values);
            foreach (Face face in source.GetFaces())
            {
                var copy = new Face(body, face.SolidFaceType, transform.Apply(face.PlanePoint), transform.Apply(face.Normal));
                copy.Edges.AddRange(face.GetEdges().Select(e => edges[e]));
                body.Faces.Add(copy);
            }
        }

        /// <summary>
        /// The section curves swept from start to end along the direction: two planar caps bounded
        /// by the curves, a side face and two edges for each curve, and an edge at each corner.
        /// </summary>
        internal static void MakeExtrusion(this Body body, Curve[] curves, Vector direction, double start, double end)
        {
            body.Faces.Clear();
            body.Edges.Clear();
            if (curves.Length == 0) return;
            Vector unit = direction.Unitize();
            Position anchor = curves[0].Start;
            var bottom = new Face(body, Face.FaceType.Planar, anchor + start * unit, -unit);
            var top = new Face(body, Face.FaceType.Planar, anchor + end * unit, unit);
            body.Faces.Add(bottom);
            body.Faces.Add(top);
            var corners = new Dictionary<string, Edge>();
            Edge Corner(Position p)
            {
                string key = $"{Math.Round(p.X, 6)},{Math.Round(p.Y, 6)},{Math.Round(p.Z, 6)}";
                if (!corners.TryGetValue(key, out Edge edge))
                {
                    corners[key] = edge = new Edge(body, Edge.EdgeType.Linear, new Line(p + start * unit, p + end * unit));
                    body.Edges.Add(edge);
                }
                return edge;
            }
            foreach (Curve curve in curves)
            {
                Edge.EdgeType type = curve is Line ? Edge.EdgeType.Linear : curve is Arc ? Edge.EdgeType.Circular : Edge.EdgeType.Spline;
                var lower = new Edge(body, type, curve.CopyMoved(Snap.Geom.Transform.CreateTranslation(start * unit)));
                var upper = new Edge(body, type, curve.CopyMoved(Snap.Geom.Transform.CreateTranslation(end * unit)));
                body.Edges.Add(lower);
                body.Edges.Add(upper);
                bottom.Edges.Add(lower);
                top.Edges.Add(upper);
                Vector along = curve.End - curve.Start;
                var side = curve is Line
                    ? new Face(body, Face.FaceType.Planar, curve.Start, Vector.Cross(along, unit).Unitize())
                    : new Face(body, curve is Arc ? Face.FaceType.Cylindrical : Face.FaceType.Parametric, curve.Start, new Vector());
                side.Edges.AddRange(new[] { lower, upper, Corner(curve.Start), Corner(curve.End) }.Distinct());
                body.Faces.Add(side);
            }
        }
    }

    [Serializable]
    public class Face : DisplayableObject, IParameterizedSurface
    {
        public enum FaceType { Undefined, Planar, Cylindrical, Conical, Spherical, ToroidalConvex, ToroidalConcave, Parametric, Blending, Offset, SweptSurface }

        internal List<Edge> Edges { get; } = new List<Edge>();

        [NonSerialized]
        internal Body _body;
        private readonly Position _point;
        private readonly Vector _normal;

        internal Face(Body body, FaceType type, Position point, Vector normal)
        {
            _body = body;
            SolidFaceType = type;
            _point = point;
            _normal = normal;
        }

        private Face Proto => (Face)Prototype;

        public FaceType SolidFaceType { get; }

        public override BasePart OwningPart => IsOccurrence ? base.OwningPart : _body?.OwningPart;

        /// <summary>A point of a planar face and its outward normal, placed.</summary>
        internal Position PlanePoint => Placement.Apply(Proto._point);
        internal Vector Normal => Placement.Apply(Proto._normal);

        public Body GetBody() => IsOccurrence ? (Body)OwningComponent.FindOccurrence(Proto._body) : _body;

        public Edge[] GetEdges() => IsOccurrence ? Proto.Edges.Select(e => (Edge)OwningComponent.FindOccurrence(e)).ToArray() : Edges.ToArray();
    }

    [Serializable]
    public class Edge : DisplayableObject, ICurve
    {
        public enum EdgeType { Undefined, Linear, Circular, Elliptical, Intersection, Spline, SpCurve, Foreign, ConstantParameter, TrimmedCurve, Convergent }

        [NonSerialized]
        internal Body _body;
        private readonly Curve _shape;

        /// <summary>The edge runs along the shape, a curve of no part.</summary>
        internal Edge(Body body, EdgeType type, Curve shape)
        {
            _body = body;
            SolidEdgeType = type;
            _shape = shape;
        }

        private Edge Proto => (Edge)Prototype;

        public EdgeType SolidEdgeType { get; }

        public override BasePart OwningPart => IsOccurrence ? base.OwningPart : _body?.OwningPart;

        /// <summary>The edge's curve as placed.</summary>
        internal Curve Shape => Proto._shape.CopyMoved(Placement);

        internal Position Start => Placement.Apply(Proto._shape.Start);
        internal Position End => Placement.Apply(Proto._shape.End);

        public Body GetBody() => IsOccurrence ? (Body)OwningComponent.FindOccurrence(Proto._body) : _body;

        public Face[] GetFaces() => GetBody().GetFaces().Where(f => f.GetEdges().Contains(this)).ToArray();

        public void GetVertices(out Point3d vertex1, out Point3d vertex2)
        {
            vertex1 = Start;
            vertex2 = End;
        }

        public double GetLength() => Shape.GetLength();
    }
}
