/*
 * Extension methods for NX solid edges that work through temporary curves and Snap wrappers. An
 * edge is turned into a curve with the UF modeling call, and methods that need only a measurement
 * or a comparison delete that curve afterwards. Endpoint and direction queries read the edge
 * through Snap. The mirrored-edge search reflects each candidate edge's curve through a plane,
 * compares it with the original edge's curve, and deletes every temporary curve in finally blocks.
 */
using NXOpen;
using Snap;
using Snap.Geom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalvaZa.Extensions
    {
    public static class Extensions_Edge
        {
        public static Curve _ToCurve(this Edge edge)
            {
            // Each call creates a new curve object in the part; the caller owns it and must delete
            // it if it is not kept.
            NXOpen.UF.UFSession.GetUFSession().Modl.CreateCurveFromEdge(edge.Tag, out var tag);
            return (Curve)NXOpen.Utilities.NXObjectManager.Get(tag);
            }
        /// <summary>
        /// The Select is lazy: curves are created only when the sequence is enumerated, and again
        /// on every enumeration, and none of them are deleted here.
        /// </summary>
        public static IEnumerable<Curve> _ToCurves(this IEnumerable<Edge> edges) => edges.Select(edge => edge._ToCurve());
        /// <summary>
        /// The edge is wrapped twice, once per endpoint; the array holds the start point, then the
        /// end point.
        /// </summary>
        public static Snap.Position[] _Positions(this Edge edge) => new[] { Snap.NX.Edge.Wrap(edge.Tag).StartPoint, Snap.NX.Edge.Wrap(edge.Tag).EndPoint };
        public static Snap.Position _StartPoint(this Edge edge) => Snap.NX.Edge.Wrap(edge.Tag).StartPoint;
        public static Snap.Position _EndPoint(this Edge edge) => Snap.NX.Edge.Wrap(edge.Tag).EndPoint;
        /// <summary>
        /// Returns end point minus start point, not a unit vector: start (0,0,0) and end (3,4,0)
        /// give (3,4,0), of length 5. Only linear edges are accepted.
        /// </summary>
        public static Snap.Vector _NormalVector(this Edge edge)
            {
            if (edge.SolidEdgeType != Edge.EdgeType.Linear) throw new ArgumentException("Edge is not linear.", nameof(edge));
            return edge._EndPoint() - edge._StartPoint();
            }
        public static double _Radius(this Edge edge)
            {
            if (edge.SolidEdgeType != Edge.EdgeType.Circular) throw new ArgumentException("You cannot ask for the radius of a non circular edge.", nameof(edge));
            // The radius is read from a temporary arc, which is deleted before the value is
            // returned.
            var curve = (Arc)edge._ToCurve();
            var radius = curve.Radius;
            Snap.NX.NXObject.Delete(curve);
            return radius;
            }
        /// <summary>
        /// Throwing variant of the search: a null result becomes an InvalidOperationException.
        /// </summary>
        public static Edge _FindMirroredEdge(this Edge originalEdge, Body bodyToFindMirroredEdge, Snap.Geom.Surface.Plane plane) => originalEdge._FindMirroredEdgeOrNull(bodyToFindMirroredEdge, plane) ?? throw new InvalidOperationException("Could not find mirrored edge.");
        public static Edge _FindMirroredEdgeOrNull(this Edge originalEdge, Body bodyToFindMirroredEdge, Snap.Geom.Surface.Plane plane)
            {
            // The reflection is applied to each candidate's curve rather than to the original, so
            // the original curve stays where its edge is and each mirrored candidate is compared
            // against it.
            var transformToMirror = Snap.Geom.Transform.CreateReflection(plane);

            var curveOnOriginalEdge = originalEdge._ToCurve();
            try
                {
                switch (curveOnOriginalEdge)
                    {
                    case global::NXOpen.Line line:
                        // Edges are tested in GetEdges order and the first match is returned; a
                        // candidate whose curve is not a Line falls through the inner switch and
                        // is only deleted.
                        foreach (var edgeToTest in bodyToFindMirroredEdge.GetEdges())
                            {
                            var curveOnEdgeToTest = edgeToTest._ToCurve();
                            Snap.NX.Curve.Wrap(curveOnEdgeToTest.Tag).Move(transformToMirror);
                            try
                                {
                                switch (curveOnEdgeToTest)
                                    {
                                    case global::NXOpen.Line lineToCompare:
                                        // A result of 0 returns this edge, 1 moves on to the next
                                        // edge, and any other code is thrown as an NXException;
                                        // the finally block still deletes the candidate curve in
                                        // each case.
                                        var lineResult = Globals.TheUFSession.CurveLineArc.IsLineEqual(lineToCompare.Tag, curveOnOriginalEdge.Tag);
                                        switch (lineResult)
                                            {
                                            case 0:
                                                return edgeToTest;
                                            case 1:
                                                continue;
                                            default:
                                                throw NXOpen.NXException.Create(lineResult);
                                            }
                                        }
                                }
                            finally
                                {
                                Snap.NX.NXObject.Delete(curveOnEdgeToTest);
                                }
                            }
                        return null;

                    case global::NXOpen.Arc arc:
                        // Same search as the line case, but only Arc candidates are compared,
                        // using IsArcEqual.
                        foreach (var edgeToTest in bodyToFindMirroredEdge.GetEdges())
                            {
                            var curveOnEdgeToTest = edgeToTest._ToCurve();
                            Snap.NX.Curve.Wrap(curveOnEdgeToTest.Tag).Move(transformToMirror);
                            try
                                {
                                switch (curveOnEdgeToTest)
                                    {
                                    case global::NXOpen.Arc arcToCompare:
                                        var arcResult = Globals.TheUFSession.CurveLineArc.IsArcEqual(arcToCompare.Tag, curveOnOriginalEdge.Tag);
                                        switch (arcResult)
                                            {
                                            case 0:
                                                return edgeToTest;
                                            case 1:
                                                continue;
                                            default:
                                                throw NXOpen.NXException.Create(arcResult);
                                            }
                                        }
                                }
                            finally
                                {
                                Snap.NX.NXObject.Delete(curveOnEdgeToTest);
                                }
                            }
                        return null;

                    // Any other curve type is rejected; the outer finally still deletes the
                    // original edge's curve.
                    default: throw new ArgumentException("Cannot find mirrored edge for non line or arc.", nameof(originalEdge));
                    }
                }
            finally
                {
                Snap.NX.NXObject.Delete(curveOnOriginalEdge);
                }
            }
        }
    }
