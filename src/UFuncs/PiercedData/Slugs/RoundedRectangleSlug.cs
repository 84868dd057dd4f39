/*
 * Tests whether a face's edges are exactly four arcs and four lines. All arcs must share the first
 * arc's radius and length, and all lines must share the first line's length, each within 0.001.
 * Edges are grouped by SolidEdgeType, and the first edge of each group is the reference value.
 */
using System;
using System.Linq;
using TalvaZa.Extensions;
using NXOpen;

namespace TalvaZa.UFuncs.PiercedData.Slugs
{
    public class RoundedRectangleSlug : ISlugFinder
    {
        public SlugPW CreateSlugInfo(Face face)
        {
            var edgeDictionary = face.GetEdges().ToILookIDict(edge => edge.SolidEdgeType);
            // Exactly two edge types are allowed, and the next two checks make sure they are
            // circular and linear.
            if (edgeDictionary.Keys.Count != 2) return null;
            if (!edgeDictionary.ContainsKey(Edge.EdgeType.Circular)) return null;
            if (!edgeDictionary.ContainsKey(Edge.EdgeType.Linear)) return null;
            if (edgeDictionary[Edge.EdgeType.Circular].Count != 4) return null;
            if (edgeDictionary[Edge.EdgeType.Linear].Count != 4) return null;
            /*
             * ArcEdges and LineEdges Must have the same radius for the arcs and the same length for the lines
             */
            const double TOLERANCE = 0.0010;
            var referenceEdge = edgeDictionary[Edge.EdgeType.Circular][0];
            var edgeRadius = referenceEdge._Radius();
            if (!edgeDictionary[Edge.EdgeType.Circular]
                .All(edge => Math.Abs(edge._Radius() - edgeRadius) < TOLERANCE)) return null;
            // With radii already equal, equal arc lengths also mean equal sweep angles, so a
            // corner arc of a different angle is rejected.
            if (!edgeDictionary[Edge.EdgeType.Circular]
                .All(edge => Math.Abs(edge.GetLength() - edgeDictionary[Edge.EdgeType.Circular][0].GetLength()) < TOLERANCE))
                return null;
            if (!edgeDictionary[Edge.EdgeType.Linear]
                .All(edge => Math.Abs(edge.GetLength() - edgeDictionary[Edge.EdgeType.Linear][0].GetLength()) <
                             TOLERANCE)) return null;
            var curves = face._EdgeCurves();
            Globals.Delete(curves);
            return null;
        }
    }
}
