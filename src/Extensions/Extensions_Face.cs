/*
 * Geometry queries on NX faces: neighbours across edges, owning features, planarity, plane normals
 * and edge curves. Planarity and normals go through Snap's face wrapper, and _IsParallelTo
 * compares two such normals, so it accepts only planar faces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Snap;
using NXOpen;
using NXOpen.Features;
using TalvaZa.Extensions;

namespace TalvaZa.Extensions
{
    
    public static class Extensions_Face
    {
        //face._ConnectedFaces()
        public static Face[] _ConnectedFaces(this Face face)
        {
            // Each edge lists the faces it borders, this one included; the HashSet drops faces
            // reached through several edges.
            var connectedFaces = new HashSet<Face>(face.GetEdges().SelectMany(edge => edge.GetFaces()));
            // Removes the face itself, which every one of its edges reports.
            connectedFaces.Remove(face);
            return connectedFaces.ToArray();
        }

        //face._AskFaceFeatures()
        public static IEnumerable<Feature> _AskFaceFeatures(this Face face)
        {
            Globals.TheUFSession.Modl.AskFaceFeats(face.Tag, out var featureTags);
            return featureTags.Select(feat => Snap.NX.Feature.Wrap(feat).NXOpenFeature).ToArray();
        }

        //face._IsParallelTo()
        public static bool _IsParallelTo(this Face nxFace1, Face nxFace2, double tolerance = 0.0001)
        {
            // Both faces must be planes or _NormalVector throws; IsParallel reports 1 when the
            // normals are parallel within tolerance.
            Globals.TheUFSession.Vec3.IsParallel(_NormalVector(nxFace1).Array, _NormalVector(nxFace2).Array, tolerance, out var isParallel);
            return isParallel == 1;
        }

        //face._NormalVector()
        public static Vector _NormalVector(this Face face)
        {
            var snapFace = Snap.NX.Face.Wrap(face.Tag);
            if (snapFace.ObjectSubType != Snap.NX.ObjectTypes.SubType.FacePlane)
                throw new InvalidOperationException($"You cannot ask for the vector of face that is not a plane.");
            // A plane's normal is the same at every point, so the zero parameter pair is enough;
            // multiplying by the sense value flips the normal when that value is negative.
            return (int)snapFace.Sense * snapFace.Normal(new double[2]);
        }

        //face._IsPlanar()
        public static bool _IsPlanar(this Face face)
        {
            var snapFace = Snap.NX.Face.Wrap(face.Tag);
            return snapFace.ObjectSubType == Snap.NX.ObjectTypes.SubType.FacePlane;
        }

        //face._EdgeCurves()
        public static Curve[] _EdgeCurves(this Face face)
        {
            var edges = face.GetEdges();
            var edgeCurves = new Curve[edges.Length];
            // Yields one curve per edge, in the order that GetEdges returns them.
            for (int index = 0; index < edges.Length; index++)
                edgeCurves[index] = Snap.NX.Edge.Wrap(edges[index].Tag).ToCurve().NXOpenCurve;
            return edgeCurves;
        }
    }
}
