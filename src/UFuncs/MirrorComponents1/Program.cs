/*
 * Builds a mirrored copy of the component named ORIGINAL across the plane through the origin
 * normal to X. It creates a new part, adds it to the display assembly as component NEW at the
 * mirrored placement, and then recreates the original part's lines and its block, extrude and
 * edge-blend features inside the new part. Execute drives the whole run: MirrorBlock rebuilds a
 * block from mirrored builder values, and CopyPaste duplicates an extrude onto a replacement
 * section and direction. Two dictionaries carry state between steps, pairing original curves,
 * features and bodies with their copies so later features can find the geometry they reference.
 * Every step relies on the shared _WorkPart and _DisplayPart globals, which are switched before
 * each read or create.
 */
using TalvaZa;
using TalvaZa.Extensions;
using TalvaZa.UFuncs.MirrorComponents1;
using TalvaZa.Utilities;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using Snap;
using System;
using System.Collections.Generic;
using System.Linq;
using static TalvaZa.Extensions.Extensions_Component;
using static TalvaZa.Extensions.Extensions_NXObject;
using static TalvaZa.Extensions.Extensions_Part;
using static TalvaZa.Extensions.Extensions_Position;
using static TalvaZa.Extensions.Extensions_UFSession;
using static TalvaZa.Extensions.Extensions_Vector;
using static TalvaZa.Extensions.Extensions_Extrude;
using static TalvaZa.Extensions.Extensions_Face;
using static TalvaZa.Extensions.Extensions_Edge;
using static TalvaZa.Globals;
using Plane = Snap.Geom.Surface.Plane;

namespace TalvaZa.UFuncs.MirrorComponents1
{
    /// <summary>
    /// Holds the mirroring run; Execute is the instance entry point, and each static helper builds
    /// one feature in whatever part _WorkPart names at the time it is called.
    /// </summary>
    public class Program
    {
        public Program()
        {

        }
        /// <summary>
        /// Recreates a block as its mirror image in the new component's part and returns the
        /// committed feature. Reading happens in the original prototype, mapping in the display
        /// context and creation in the new prototype, so _WorkPart is left on newComponent's part
        /// when this returns.
        /// </summary>
        public static Feature MirrorBlock(Feature originalFeature, Plane mirrorPlane,Component originalComponent, Component newComponent)
        {
            // Unsuppress original  block
            originalFeature.Unsuppress();
            // The builder has to be created in the part that owns the block, so the original
            // prototype becomes the work part for the read.
            _WorkPart = originalComponent._Prototype();

            Block originalBlock = (Block)originalFeature;
            BlockFeatureBuilder blockBuilder = _WorkPart.Features.CreateBlockFeatureBuilder(originalBlock);
            Vector3d oldXVector;
            Vector3d oldYVector;
            Position origin;
            string oldXLength;
            string oldYLength;
            string oldZLength;
            // Values are copied out of the builder inside this using block because the builder's
            // lifetime ends with it; only these locals survive for the later steps.
            using (new Destroyer(blockBuilder))
            {
                blockBuilder.GetOrientation(out oldXVector, out oldYVector);
                origin = blockBuilder.Origin;
                // RightHandSide yields the expression text, so the new block reuses the original
                // length formulas as strings rather than evaluated numbers.
                oldXLength = blockBuilder.Length.RightHandSide;
                oldYLength = blockBuilder.Width.RightHandSide;
                oldZLength = blockBuilder.Height.RightHandSide;
            }

            // Mapping is done with the display part as work part and the WCS set from the original
            // component.
            _WorkPart = _DisplayPart;
            originalComponent._SetWcsToComponent();

            Position newOrigin = origin._MirrorMap(mirrorPlane, originalComponent, newComponent);
            // X and Y are swapped after mapping because a mirror reverses handedness. With x =
            // M(oldY) and y = M(oldX), x × y = −(M(oldX) × M(oldY)), which is the mirror of the
            // old Z, so the height still runs along the reflected third axis and the new box
            // covers the reflected volume.
            Vector xVector = oldYVector._MirrorMap(mirrorPlane, originalComponent, newComponent); 
            Vector yVector = oldXVector._MirrorMap(mirrorPlane, originalComponent, newComponent);
            // Lengths follow their swapped vectors. For example, an old block of length 10, width
            // 20 and height 5 becomes length 20, width 10 and height 5.
            string newXLength = oldYLength;
            string newYLength = oldXLength;

            // create new block in new component
            _WorkPart = newComponent._Prototype();
            

            // A null argument requests a builder for a fresh block rather than one that edits an
            // existing feature.
            blockBuilder = _WorkPart.Features.CreateBlockFeatureBuilder(null);
            using (new Destroyer(blockBuilder))
            {
                blockBuilder.SetOrientation(xVector, yVector);

                blockBuilder.SetOriginAndLengths(newOrigin, newXLength, newYLength, oldZLength);

                // The committed feature is returned from inside the using block, so the builder is
                // still released on the way out.
                return blockBuilder.CommitFeature();
            }          
        }


        /// <summary>
        /// Copies originalExtrude into the current _WorkPart and rebinds its references, so the
        /// copy is driven by new geometry instead of the original's. The caller must set _WorkPart
        /// to the target part first, and the commit result is cast to Extrude, which throws
        /// InvalidCastException for anything else.
        /// </summary>
        public static Extrude CopyPaste(Extrude originalExtrude, Section section, Direction direction)
        {
            CopyPasteBuilder copyPasteBuilder = _WorkPart.Features.CreateCopyPasteBuilder2(
                new NXObject[] { originalExtrude });

            using (new Destroyer(copyPasteBuilder))
            {
                copyPasteBuilder.SetBuilderVersion(CopyPasteBuilder.BuilderVersion.EnhancedPasteBehaviour);
                // Reference order is assumed: entry 0 receives the section and entry 1 the
                // direction, each marked Auto; with fewer than two entries the indexer throws.
                copyPasteBuilder.GetFeatureReferences().GetMatchedReferences()[0]
                    .MatchedEntity = section;
                copyPasteBuilder.GetFeatureReferences().GetMatchedReferences()[0].MatchedStatus = 
                    MatchedReferenceBuilder.ResolvedStatus.Auto;
                copyPasteBuilder.GetFeatureReferences().GetMatchedReferences()[1]
                    .MatchedEntity = direction;
                copyPasteBuilder.GetFeatureReferences().GetMatchedReferences()[1].MatchedStatus =
                    MatchedReferenceBuilder.ResolvedStatus.Auto;

                return(Extrude)(copyPasteBuilder.Commit());
            }
        }

        /// <summary>
        /// Runs the whole mirror in a fixed order. The new part and component must exist before
        /// anything is mapped, and curves are mirrored before features because curve-based extrudes
        /// look them up. Features are visited in part order so each one finds the bodies already
        /// created for earlier features.
        /// </summary>
        public void Execute()
        {
            // Plane through the absolute origin with its normal on X, i.e. the YZ plane, so a
            // point (3, 2, 1) reflects to (−3, 2, 1) before any component placement is involved.
            Plane mirrorPlane = new Plane(Position.Origin, Snap.Vector.AxisX);

            // Saved so it can be reinstated after the new part is created and used as the assembly
            // that receives the new component.
            Part displayPart = _DisplayPart;

            Component originalComponent = (Component)Snap.NX.NXObject.FindByName("ORIGINAL").NXOpenTaggedObject;

            Part originalPart = originalComponent._Prototype();

            // The new part takes the original's unit system, so copied lengths and expression
            // strings keep their meaning.
            Part newPart = Extensions_UFSession._CreateNewPart(TheUFSession, "newPart.prt", originalPart.PartUnits);

            // Reinstates the saved display part, so the new component goes into the assembly that
            // was shown before the part was created.
            _DisplayPart = displayPart;

            // create new mirrored component
            Position originalPosition = originalComponent._MirrorOrigin(mirrorPlane);

            // Both origin and orientation are mirrored, so the new component sits as the
            // reflection of the original's placement.
            Orientation newOrientation = originalComponent._MirrorOrientation(mirrorPlane);

            // Adds newPart under the name NEW with the Entire Part reference set on layer 1; the
            // load status is disposed straight away without being inspected.
            Component newComponent = displayPart.ComponentAssembly.AddComponent(newPart, "Entire Part",
                "NEW", originalPosition, newOrientation, 1, out PartLoadStatus loadStatus);
            loadStatus.Dispose();

            _WorkPart = newPart;

            // Keyed by the original curve; curve-based extrude rules look up their mirrored curves
            // here.
            IDictionary<Curve, Curve> curves_associated = new Dictionary<Curve, Curve>();

            // Mirror Curves
            _WorkPart = _DisplayPart;
            // Only lines are mirrored, endpoint by endpoint. Other curve types are reported and
            // left out, so an extrude that uses one throws later at the dictionary lookup.
            foreach (Curve curve in originalPart.Curves)
            {
                switch (curve)
                {
                    case Line originalLine:
                        Line newLine = null;

                        Position start = originalLine.StartPoint._MirrorMap(mirrorPlane, originalComponent, newComponent);
                        Position end = originalLine.EndPoint._MirrorMap(mirrorPlane, originalComponent, newComponent);

                        // The line goes straight into newPart's curve collection, whichever part
                        // is the work part.
                        newLine = newPart.Curves.CreateLine(start, end);

                        curves_associated.Add(curve, newLine);
                        break;
                    default:
                        WriteLine("Unable to mirror " + curve.GetType().Name + ".");
                        break;
                }
            }

            // Mirror Features
            IDictionary<NXObject, NXObject> associatedEntities = new Dictionary<NXObject, NXObject>();

            // Every feature is suppressed first, and each is unsuppressed again when it is
            // processed. The original part is thus restored one feature at a time, in the same
            // order the copies are made.
            foreach (Feature feature in originalPart.Features)
                feature.Suppress();

            // loop through prototype part features
            foreach (Feature feature in originalPart.Features)
            {
                // determine type of feature
                switch (feature.FeatureType)
                {
                    // MirrorBlock unsuppresses the block itself; afterwards the feature and each
                    // of its bodies are paired with the copy.
                    case "BLOCK":
                        Feature newFeature = MirrorBlock(feature, mirrorPlane, originalComponent, newComponent);
                        Block newBlock = (Block)newFeature;
                        Block block = (Block)feature;

                        associatedEntities.Add(feature, newBlock);

                        // Bodies are paired by position, which assumes the copy yields the same
                        // number of bodies in the same order; a copy with fewer bodies makes the
                        // index throw.
                        for (int i = 0; i < block.GetBodies().Length; i++)
                            associatedEntities.Add(block.GetBodies()[i], newBlock.GetBodies()[i]);

                        break;

                    case "EXTRUDE":
                        // The extrude is unsuppressed before its rules and geometry are read.
                        feature.Unsuppress();

                        Extrude originalExtrude = (Extrude)feature;

                        List<SelectionIntentRule> newRules = new List<SelectionIntentRule>();

                        // Each rule of the extrude is handled on its own and produces its own copy
                        // of the extrude.
                        SelectionIntentRule[] originalRules = originalExtrude._GetSelectionRules();

                        foreach (SelectionIntentRule rule in originalRules)
                        {
                            switch (rule)
                            {
                                case CurveDumbRule curveDumbRule:
                                    // Both the direction vector and its anchor point are mapped,
                                    // so the copied extrude runs along the reflected direction
                                    // from the reflected point.
                                    Vector newExtrudeDirection = originalExtrude._DirectionNormal()._MirrorMap(mirrorPlane, originalComponent, newComponent);
                                    Position newExtrudeDirectionOrigin = originalExtrude._DirectionOrigin()._MirrorMap(mirrorPlane, originalComponent, newComponent);

                                    List<Curve> newCurves = new List<Curve>();
                                    curveDumbRule.GetData(out Curve[] ruleCurves);

                                    foreach (Curve ruleCurve in ruleCurves)
                                    {
                                        // The indexer throws KeyNotFoundException when a section
                                        // curve was not mirrored above, for example an arc.
                                        Curve associatedCurve = curves_associated[ruleCurve];
                                        newCurves.Add(associatedCurve);
                                    }

                                    // Reached only when the rule holds no curves at all, since any
                                    // unmirrored curve already throws at the lookup.
                                    if (newCurves.Count == 0)
                                        throw new ArgumentException("0 curves for new CurveDumbRule in Extrude.");

                                    SelectionIntentRule newCurveDumbRule = newPart.ScRuleFactory.CreateRuleCurveDumb(newCurves.ToArray());

                                    Section newSection = newPart.Sections.CreateSection();

                                    newRules.Add(newCurveDumbRule);

                                    newSection.AddToSection(new[] { newCurveDumbRule }, null, null, null, Position.Origin, Section.Mode.Create);

                                    // The copy is made in newPart, so newPart must be the work
                                    // part before CopyPaste runs.
                                    _WorkPart = newPart;

                                    // Construct the extrude in the new part along the mirrored
                                    // direction, and pair its bodies for later blends.
                                    Extrude newCurveExtrude = CopyPaste(originalExtrude, newSection,
                                        newPart._CreateDirection(newExtrudeDirectionOrigin, newExtrudeDirection));

                                    // Pairs bodies by index as for blocks; Dictionary.Add requires
                                    // that each original body be added only once.
                                    for (int j = 0; j < originalExtrude.GetBodies().Length; j++)
                                        associatedEntities.Add(originalExtrude.GetBodies()[j], newCurveExtrude.GetBodies()[j]);

                                    break;
                                // Handles a section made from the edges of one existing face: that
                                // face is located on the mirrored body, and the extrude is copied
                                // onto a section built from it.
                                case EdgeBoundaryRule edgeBoundaryRule:

                                    // currently only for one face edge boundaries
                                    edgeBoundaryRule.GetData(out Face[] faces);

                                    // Throws for any count other than one, an empty face list
                                    // included.
                                    if (faces.Length != 1)
                                        throw new ArgumentException("More than one face found in Extrude EdgeBoundaryRule.");

                                    if (faces[0].SolidFaceType != Face.FaceType.Planar)
                                        throw new ArgumentException("Non planar face found in Extrude EdgeBoundaryRule.");

                                    Face originalEdgeBoundaryFace = faces[0];

                                    // find matching new Body by comparing normal vectors and check whether edges are all linear
                                    Vector originalEdgeBoundaryFaceNormal = originalEdgeBoundaryFace._NormalVector()._UnitVector();
                                    // The unit normal is mapped so it can be compared against the
                                    // normals of faces on the new body.
                                    Vector newEdgeBoundaryFaceNormal = originalEdgeBoundaryFaceNormal._MirrorMap(mirrorPlane, originalComponent, newComponent);

                                    // check linear
                                    foreach (Edge edge in originalEdgeBoundaryFace.GetEdges())
                                    {
                                        // Only straight edges are accepted; any other edge type
                                        // stops the run.
                                        if (edge.SolidEdgeType != Edge.EdgeType.Linear)
                                            throw new ArgumentException("At least one edge of face is not linear.");
                                    }

                                    Body originalEdgeBoundaryFaceBody = originalEdgeBoundaryFace.GetBody();
                                    // The face's body must already have been paired by an earlier
                                    // block or extrude; otherwise the indexer throws
                                    // KeyNotFoundException.
                                    Body newEdgeBoundaryFaceBody = (Body)associatedEntities[originalEdgeBoundaryFaceBody];

                                    Face newEdgeBoundaryFace = null;

                                    // Find matching planar face
                                    foreach (Face face in newEdgeBoundaryFaceBody.GetFaces())
                                    {
                                        if (face.SolidFaceType != Face.FaceType.Planar)
                                            continue;

                                        Vector newFaceNormalUnit = face._NormalVector()._UnitVector();

                                        // The first planar face whose unit normal lies within 0.01
                                        // of the mapped normal wins. With no component rotation, a
                                        // normal (1, 0, 0) reflected in the YZ plane selects the
                                        // face whose normal is (−1, 0, 0).
                                        if (!Extensions_Position._IsEqualTo(newFaceNormalUnit, newEdgeBoundaryFaceNormal, 0.01))
                                            continue;

                                        newEdgeBoundaryFace = face;
                                        break;
                                    }

                                    if (newEdgeBoundaryFace == null)
                                        throw new InvalidOperationException("Unable to find matching face for Extrude EdgeBoundaryRule.");

                                    // The new rule, section and copied extrude are all created in
                                    // newPart.
                                    _WorkPart = newPart;

                                    SelectionIntentRule newEdgeBoundaryRule = newPart.ScRuleFactory.CreateRuleEdgeBoundary(new Face[] { newEdgeBoundaryFace });

                                    newRules.Add(rule);

                                    Section newBoundarySection = newPart.Sections.CreateSection();

                                    newBoundarySection.AddToSection(new SelectionIntentRule[] { newEdgeBoundaryRule }, null, null, null,
                                        Position.Origin, Section.Mode.Create);

                                    // Construct direction in new part 
                                    Direction newDirectionNewPart = newPart._CreateDirection(
                                        Position.Origin,
                                        originalExtrude._DirectionNormal()._MirrorMap(mirrorPlane, originalComponent, newComponent));

                                    // Construct extrude in new part
                                    Extrude newExtrude = CopyPaste((Extrude)feature, newBoundarySection, newDirectionNewPart);

                                    // Same index pairing of original bodies to copied bodies as in
                                    // the curve case.
                                    for (int j = 0; j < originalExtrude.GetBodies().Length; j++)
                                        associatedEntities.Add(originalExtrude.GetBodies()[j], newExtrude.GetBodies()[j]);

                                    break;
                                default:
                                    // Any other rule type stops the run with an exception.
                                    throw new ArgumentException("Unknown Extrude rule: " + rule.GetType().Name + ".", "rule");
                            }
                        }

                        break;

                    case "BLEND":
                        // The builder that reads the blend has to be created in the part owning
                        // the blend, which is the original prototype.
                        _WorkPart = feature._OwningPart();

                        List<ScCollector> newChainsets = new List<ScCollector>();

                        EdgeBlend edgeBlend = (EdgeBlend)feature;

                        EdgeBlendBuilder edgeBlendBuilder = _WorkPart.Features.CreateEdgeBlendBuilder(edgeBlend);

                        using (new Destroyer(edgeBlendBuilder))
                        {
                            // Each valid chainset is rebuilt as a new collector, appended in
                            // chainset order so that list index i later matches reference i.
                            for (int i = 0; i < edgeBlendBuilder.GetNumberOfValidChainsets(); i++)
                            {
                                edgeBlendBuilder.GetChainset(i, out ScCollector chainset, out Expression radius);
                                chainset.GetRules(out SelectionIntentRule[] blendRules);

                                // this is to add all rules needed for blends
                                List<SelectionIntentRule> newBlendEdgeRules = new List<SelectionIntentRule>();

                                foreach (SelectionIntentRule blendRule in blendRules)
                                {
                                    switch (blendRule)
                                    {
                                        case EdgeDumbRule edgeDumbRule:
                                            List<Edge> newBlendEdges = new List<Edge>();

                                            edgeDumbRule.GetData(out Edge[] blendEdges);

                                            // loop over all edges of original
                                            foreach (Edge edge in blendEdges)
                                            {
                                                // check all edges are linear
                                                if (edge.SolidEdgeType != Edge.EdgeType.Linear)
                                                    throw new ArgumentException("At least one edge not linear in Blend EdgeDumbRule.");

                                                // get mirror start and end position for edge
                                                Position startPoint = edge._StartPoint()._MirrorMap(mirrorPlane, originalComponent, newComponent);
                                                // Endpoints are mapped across the mirror so they can
                                                // be compared with edges on the new body.
                                                Position endPoint = edge._EndPoint()._MirrorMap(mirrorPlane, originalComponent, newComponent);

                                                // new body for edges of current blend rule
                                                Body newBody = (Body)associatedEntities[edge.GetBody()];

                                                Edge newEdge = null;

                                                // loop over all edges of new body
                                                foreach (Edge newEdgeToSearch in newBody.GetEdges())
                                                {
                                                    // Only straight edges on the new body are
                                                    // candidates.
                                                    if (newEdgeToSearch.SolidEdgeType != Edge.EdgeType.Linear)
                                                        continue;

                                                    // match edges by start and end point, works in the forwards or reverse direction found
                                                    if (
                                                        (newEdgeToSearch._StartPoint()._IsEqualTo(startPoint) &&
                                                        newEdgeToSearch._EndPoint()._IsEqualTo(endPoint)) ||
                                                        (newEdgeToSearch._StartPoint()._IsEqualTo(endPoint) &&
                                                        newEdgeToSearch._EndPoint()._IsEqualTo(startPoint))
                                                        )
                                                    {
                                                        // The first match wins. With no component rotation,
                                                        // an edge from (1, 0, 0) to (1, 2, 0) maps to (−1,
                                                        // 0, 0)–(−1, 2, 0) and matches a new edge running
                                                        // either way between those points.
                                                        newEdge = newEdgeToSearch;
                                                        break;
                                                    }
                                                }

                                                // Raised when no linear edge on the paired body
                                                // matches both mapped endpoints.
                                                if (newEdge == null)
                                                    throw new InvalidOperationException("Unable to find matching face for Blend EdgeDumbRule.");

                                                newBlendEdges.Add(newEdge);
                                            }

                                            // Reached only when the rule held no edges, since
                                            // every edge either matches or throws.
                                            if (newBlendEdges.Count < 1)
                                                throw new ArgumentException("0 edges matched to create Blend EdgeDumbRule.");

                                            SelectionIntentRule newEdgeDumbRule = newPart.ScRuleFactory.CreateRuleEdgeDumb(newBlendEdges.ToArray());

                                            newBlendEdgeRules.Add(newEdgeDumbRule);

                                            break;
                                        default:
                                            throw new ArgumentException("Unknown Blend rule: " + blendRule.GetType().Name + ".", "rule");
                                    }
                                }

                                // Reached only when a chainset has no rules, since an unknown rule
                                // type already throws.
                                if (newBlendEdgeRules.Count < 1)
                                    throw new ArgumentException("0 rules created for Blend EdgeDumbrule.");

                                // A fresh collector in newPart takes the rebuilt rules for this
                                // chainset.
                                ScCollector newChainset = newPart.ScCollectors.CreateCollector();

                                newChainset.ReplaceRules(newBlendEdgeRules.ToArray(), false);

                                newChainsets.Add(newChainset);
                            }

                            // The copy of the blend is made in newPart.
                            _WorkPart = newPart;

                            // The original blend is copied, then each chainset reference is
                            // rebound to the matching new collector.
                            CopyPasteBuilder newBlendEdgeBuilder = _WorkPart.Features.CreateCopyPasteBuilder2(new NXObject[] { edgeBlend });
                            using (new Destroyer(newBlendEdgeBuilder))
                            {
                                newBlendEdgeBuilder.SetBuilderVersion(CopyPasteBuilder.BuilderVersion.EnhancedPasteBehaviour);

                                // Assumes the copy's matched references list the chainsets in
                                // chainset order; more chainsets than references make the index
                                // throw.
                                for (int i = 0; i < newChainsets.Count; i++)
                                {
                                    newBlendEdgeBuilder.GetFeatureReferences().GetMatchedReferences()[i]
                                        .MatchedEntity = newChainsets[i];
                                    newBlendEdgeBuilder.GetFeatureReferences().GetMatchedReferences()[i].MatchedStatus =
                                        MatchedReferenceBuilder.ResolvedStatus.Auto;
                                }

                                EdgeBlend newEdgeBlend = (EdgeBlend)newBlendEdgeBuilder.Commit();

                                // Only the blend feature is paired here, so later edge and face
                                // lookups rely on the body pairs stored by earlier features.
                                associatedEntities.Add(edgeBlend, newEdgeBlend);

                                // The original blend is unsuppressed after being copied,
                                // continuing the feature-by-feature restore; the new blend is
                                // unsuppressed as well.
                                feature.Unsuppress();
                                newEdgeBlend.Unsuppress();
                            }
                        }

                        break;

                    default:
                        // Features of other types are reported and skipped with no copy or
                        // pairing.
                        WriteLine("Unknown feature: " + feature.FeatureType + ".");
                        break;
                }
            }
        }
    }
}
