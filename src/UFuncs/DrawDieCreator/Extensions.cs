/*
 * Helpers for die parts built on NXOpen and Snap: measuring solid bodies on a layer, naming and
 * adding components, moving one component against another with a temporary constraint, finding
 * reference sets by pattern, picking the side faces of a block, and linking bodies into the work
 * part. Several helpers act on Globals._WorkPart or set Globals._DisplayPart, so their results
 * depend on which part is current when they are called. The box helpers throw when a part has no
 * solid body on the given layer.
 */
using NXOpen;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using TalvaZa.Extensions;
using TalvaZa.Utilities;

namespace TalvaZa.UFuncs.DrawDieCreator
{
    public static class Extensions
    {
        /// <summary>
        /// Only solid bodies on the given layer count. The result is the combined Snap box of them
        /// all, and having none throws.
        /// </summary>
        public static Snap.Geom.Box3d AskBoundingBox(this NXOpen.Part part, int layer)
        {
            var bodies = part.Bodies.OfType<NXOpen.Body>().Where(body => body.IsSolidBody).Where(body => body.Layer == layer).ToArray();
            if (bodies.Length == 0)
                throw new Exception($"Part \"{part.Leaf}\" did not contains any solid bodies on layer \"{layer}\".");
            return Snap.Geom.Box3d.Combine(bodies.Select(body => Snap.NX.Body.Wrap(body.Tag).Box).ToArray());
        }
        /// <summary>
        /// Unwraps the Snap part and uses the NXOpen overload.
        /// </summary>
        public static Tuple<Snap.Position, double[]> AskBoxDimensionsFromBodiesOnLayer(this Snap.NX.Part part,
            int bodyLayer) =>
            AskBoxDimensionsFromBodiesOnLayer(part.NXOpenPart, bodyLayer);
        /// <summary>
        /// Returns the box center and its X, Y and Z extents, both divided by 25.4 so millimetre
        /// values come out in inches, with extents passed through Globals.RoundToEigth with 0.001.
        /// Example: a box from (0,0,0) to (254,127,50.8) gives extents near 10, 5 and 2 and a
        /// center of (5, 2.5, 1).
        /// </summary>
        public static Tuple<Snap.Position, double[]> AskBoxDimensionsFromBodiesOnLayer(this NXOpen.Part part,
            int bodyLayer)
        {
            // As in AskBoundingBox, only solid bodies on the layer widen the box.
            var bodies = part.Bodies.OfType<NXOpen.Body>().Where(body => body.IsSolidBody).Where(body => body.Layer == bodyLayer).ToArray();
            if (bodies.Length == 0)
                throw new Exception($"{part.Leaf} must have at least one solid body on layer {bodyLayer}.");
            var box = Snap.Geom.Box3d.Combine(bodies.Select(body => Snap.NX.Body.Wrap(body.Tag).Box).ToArray());
            // The center is the midpoint of a temporary line across the scaled box diagonal, and
            // the line is deleted before returning so no curve stays in the part.
            var distanceLine = Snap.Create.Line(box.MaxXYZ / 25.4,
                box.MinXYZ / 25.4);
            var dimensions = new[]
            {
                Globals.RoundToEigth((box.MaxX - box.MinX) / 25.4, 0.001),
                Globals.RoundToEigth((box.MaxY - box.MinY) / 25.4, 0.001),
                Globals.RoundToEigth((box.MaxZ - box.MinZ) / 25.4, 0.001)
            };
            var center = distanceLine.NXOpenLine._StartPoint()
                ._MidPoint(distanceLine.NXOpenLine._EndPoint());
            distanceLine.Delete();
            return Tuple.Create(center, dimensions);
        }
        /// <summary>
        /// AskOccsOfPart lists the occurrences of part within parentPart, each one gets the same
        /// name, and if none are found nothing changes.
        /// </summary>
        public static void NamePartOccurrences(this NXOpen.Part part,NXOpen.Part parentPart,string name)
        {
            Globals.TheUFSession.Assem.AskOccsOfPart(parentPart.Tag, part.Tag, out var occurrences);
            foreach (var occurrence in occurrences)
                Snap.NX.Component.Wrap(occurrence).Name = name;
        }

        /// <summary>
        /// Displays partToAddTo and adds newPart at the absolute origin with identity orientation
        /// on the current work layer, using newPart's BODY set. It then adds the new component to
        /// the display part's own BODY set. A non-Part argument fails the cast, a missing BODY set
        /// throws, and more than one throws from SingleOrDefault.
        /// </summary>
        public static NXOpen.Assemblies.Component AddComponent(this NXOpen.BasePart partToAddTo, NXOpen.Part newPart,
            string newComponentName)
        {
            using (new DisplayReset())
            {
                Globals._DisplayPart = (NXOpen.Part)partToAddTo;
                var newBodyComponent = Globals._DisplayPart.ComponentAssembly.AddComponent(newPart, "BODY",
                    newComponentName,
                    Snap.Position.Origin, Snap.Orientation.Identity, Globals.WorkLayer, out NXOpen.PartLoadStatus _);
                var bodyRefset =
                    Globals._DisplayPart.GetAllReferenceSets()
                        .SingleOrDefault(set => set.Name == "BODY");
                if (bodyRefset == null)
                    throw new Exception($"Could not find body ref set in {partToAddTo.Leaf}.");
                bodyRefset.AddObjectsToReferenceSet(new NXOpen.NXObject[] {newBodyComponent});

                return newBodyComponent;
            }
        }
        /// <summary>
        /// Moves the component owning movableObject so it touches nonMovableObject with aligned
        /// directions. The network is cleared and built, the moving group is set and solved, and a
        /// Touch/CoAlign constraint is made with the fix hint on the second object. The network is
        /// then solved again, and the network and non-persistent constraints are removed before the
        /// model update and the end of the move.
        /// </summary>
        public static void MoveByConstraint(NXOpen.NXObject movableObject, NXOpen.NXObject nonMovableObject)
        {
            var component_positioner1 = Globals._WorkPart.ComponentAssembly.Positioner;
            component_positioner1.ClearNetwork();
            component_positioner1.BeginMoveComponent();
            var network = component_positioner1.EstablishNetwork();
            var componentNetwork = (NXOpen.Positioning.ComponentNetwork)network;
            componentNetwork.MoveObjectsState = true;
            componentNetwork.RemoveAllConstraints();
            var comp0 = movableObject.OwningComponent;
            componentNetwork.SetMovingGroup(new NXOpen.NXObject[] {comp0});
            componentNetwork.Solve();
            var constraint = component_positioner1.CreateConstraint(false) as NXOpen.Positioning.ComponentConstraint;
            constraint.ConstraintAlignment = NXOpen.Positioning.Constraint.Alignment.CoAlign;
            constraint.ConstraintType = NXOpen.Positioning.Constraint.Type.Touch;
            constraint.CreateConstraintReference(comp0, movableObject, false, false, false);
            var comp1 = nonMovableObject.OwningComponent;
            var constraintReference = constraint.CreateConstraintReference(comp1, nonMovableObject, false, false, false);
            constraintReference.SetFixHint(true);
            componentNetwork.Solve();
            component_positioner1.ClearNetwork();
            Snap.NX.NXObject.Delete(componentNetwork);
            component_positioner1.DeleteNonPersistentConstraints();
            Globals.TheUFSession.Modl.Update();
            component_positioner1.EndMoveComponent();
        }
        /// <summary>
        /// SingleOrDefault gives null when no set name matches and throws when two or more do; that
        /// case is rethrown naming the pattern and the part.
        /// </summary>
        public static NXOpen.ReferenceSet MatchReferenceSet(this NXOpen.Part part, Regex regexPattern)
        {
            NXOpen.ReferenceSet refset;
            try
            {
                refset = part.GetAllReferenceSets()
                    .SingleOrDefault(set => regexPattern.IsMatch(set.Name));
            }
            catch (InvalidOperationException ioe)
            {
                throw new InvalidOperationException(
                    string.Format("Regex expression \"{0}\" matched more than one reference set in \"{1}\".",
                        regexPattern, part.Leaf));
            }

            return refset;
        }
        public static NXOpen.ReferenceSet MatchReferenceSet(this NXOpen.Part part, string regexPattern)
        {
            return part.MatchReferenceSet(new Regex(regexPattern));
        }
        /// <summary>
        /// Keeps faces with four edges whose distinct edge end points do not all share one Z within
        /// 0.001. A face with corners at Z 0 and Z 2 stays, while one with every corner at Z 2
        /// drops out. The query is lazy and runs when enumerated.
        /// </summary>
        public static IEnumerable<NXOpen.Face> AskSideFacesOfBlock(this NXOpen.Features.Block block)
        {
            var faces = Snap.NX.Block.Wrap(block.Tag).Faces
                    .Where(face => face.Edges.Length == 4)
                    .Select(face => new
                    {
                        face,
                        edgePositions = face.Edges.SelectMany(edge => new[]{edge.StartPoint, edge.EndPoint})
                            .Distinct(new Equality.EqualityPos()).ToArray()
                    })
                    .Where(c => !c.edgePositions
                        .All(pos => (Math.Abs(pos.Z - c.edgePositions[0].Z) < 0.001)))
                    .Select(c => c.face.NXOpenFace);
            return faces;
        }
        /// <summary>
        /// Builds one associative body-link WAVE feature in the work part for all the given bodies.
        /// The builder is destroyed when the using block ends, after Commit has returned the
        /// feature.
        /// </summary>
        public static NXOpen.Features.ExtractFace CreateLinkedBody(this IEnumerable<NXOpen.Body> bodiesToLink)
        {
            var linkedBodyBuilder = Globals._WorkPart.BaseFeatures.CreateWaveLinkBuilder(null);
            using (new Destroyer(linkedBodyBuilder))
            {
                var extractFaceBuilder = linkedBodyBuilder.ExtractFaceBuilder;
                linkedBodyBuilder.Type = NXOpen.Features.WaveLinkBuilder.Types.BodyLink;
                extractFaceBuilder.FaceOption =
                    NXOpen.Features.ExtractFaceBuilder.FaceOptionType.FaceChain;
                extractFaceBuilder.ParentPart = NXOpen.Features.ExtractFaceBuilder.ParentPartType.OtherPart;
                extractFaceBuilder.Associative = true;
                extractFaceBuilder.MakePositionIndependent = false;
                extractFaceBuilder.FixAtCurrentTimestamp = false;
                extractFaceBuilder.HideOriginal = false;
                extractFaceBuilder.InheritDisplayProperties = false;
                extractFaceBuilder.FeatureOption = NXOpen.Features.ExtractFaceBuilder.FeatureOptionType.OneFeatureForAllBodies;
                extractFaceBuilder.ExtractBodyCollector.ReplaceRules(new[]
                    {Globals._WorkPart.ScRuleFactory.CreateRuleBodyDumb(bodiesToLink.ToArray(), true)}, false);
                return (NXOpen.Features.ExtractFace) linkedBodyBuilder.Commit();
            }
        }
    }
}
