/*
 * Builds an edge blend of 1.2 on three edges of the BLOCK(1) feature in the work part and returns
 * it as the BLEND mirror result. The edges are found by journal-style names and gathered into a
 * smart collector. The builder's blend options are set, the collector is added as one chainset,
 * and the feature is committed. The builder is then destroyed by an explicit call, not a using
 * block, and the helper objects are removed after it.
 */
using NXOpen;

using NXOpen.Features;

using NXOpen.Assemblies;

using NXOpen.GeometricUtilities;





using unit = NXOpen.Unit;

using SO = NXOpen.SmartObject;

using SU = NXOpen.Utilities;

using TalvaZa.Utilities;



namespace TalvaZa.UFuncs.MirrorComponents1

{
    public class MirrorEdgeBlend : IMirrorFeature

    {

        public string FeatureType { get; } = "BLEND";



        public global::NXOpen.Features.Feature Mirror(global::NXOpen.Features.Feature original)

        {

            // The work part is read from the session here, whereas the other mirror classes use
            // Globals._WorkPart.
            Session session = Session.GetSession();

            Part work = session.Parts.Work;

            EdgeBlendBuilder edgeBlend = work.Features.CreateEdgeBlendBuilder(null);

            unit unit1 = work.UnitCollection.FindObject("Inch");

            Expression expression1 = work.Expressions.CreateSystemExpressionWithUnits("0", unit1);

            Expression expression2 = work.Expressions.CreateSystemExpressionWithUnits("0", unit1);

            BlendLimitsData limitsListData = edgeBlend.LimitsListData;

            Point3d point3d = new Point3d(0.0, 0.0, 0.0);

            Vector3d vector3d = new Vector3d(0.0, 0.0, 1.0);

            Plane plane = work.Planes.CreatePlane(point3d, vector3d, SO.UpdateOption.WithinModeling);

            FacePlaneSelectionBuilder facePlane = work.FacePlaneSelectionBuilderData.Create();

            ScCollector objects = work.ScCollectors.CreateCollector();

            Edge[] v0 = new Edge[1];

            Block block1 = (Block)work.Features.FindObject("BLOCK(1)");

            Edge edge1 = (Edge)block1.FindObject("EDGE * 4 * 6 {(6,7,0)(6,7,2)(6,7,4) BLOCK(1)}");

            v0[0] = edge1;

            EdgeDumbRule edgeDumbRule1 = work.ScRuleFactory.CreateRuleEdgeDumb(v0);

            SelectionIntentRule[] rules1 = new SelectionIntentRule[1];

            rules1[0] = edgeDumbRule1;

            // ReplaceRules discards the earlier rules, so the one-edge and two-edge sets are
            // superseded; only the three-edge rule stays in the collector.
            objects.ReplaceRules(rules1, false);

            Edge[] v1 = new Edge[2];

            v1[0] = edge1;

            Edge edge2 = (Edge)block1.FindObject("EDGE * 1 * 4 {(1,7,4)(3.5,7,4)(6,7,4) BLOCK(1)}");

            v1[1] = edge2;

            EdgeDumbRule edgeDumbRule2 = work.ScRuleFactory.CreateRuleEdgeDumb(v1);

            SelectionIntentRule[] rules2 = new SelectionIntentRule[1];

            rules2[0] = edgeDumbRule2;

            objects.ReplaceRules(rules2, false);

            Edge[] v2 = new Edge[3];

            v2[0] = edge1;

            v2[1] = edge2;

            Edge edge3 = (Edge)block1.FindObject("EDGE * 3 * 4 {(1,7,0)(1,7,2)(1,7,4) BLOCK(1)}");

            v2[2] = edge3;

            EdgeDumbRule edgeDumbRule3 = work.ScRuleFactory.CreateRuleEdgeDumb(v2);

            SelectionIntentRule[] rules3 = new SelectionIntentRule[1];

            rules3[0] = edgeDumbRule3;

            objects.ReplaceRules(rules3, false);

            edgeBlend.Tolerance = 0.0004;

            edgeBlend.AllInstancesOption = false;

            edgeBlend.RemoveSelfIntersection = true;

            edgeBlend.PatchComplexGeometryAreas = true;

            edgeBlend.LimitFailingAreas = true;

            edgeBlend.ConvexConcaveY = false;

            edgeBlend.RollOverSmoothEdge = true;

            edgeBlend.RollOntoEdge = true;

            edgeBlend.MoveSharpEdge = true;

            edgeBlend.TrimmingOption = false;

            // OverlapOption and SetbackOption are given raw enumeration values by cast instead of
            // named members.
            edgeBlend.OverlapOption = (EdgeBlendBuilder.Overlap)2;

            edgeBlend.BlendOrder = EdgeBlendBuilder.OrderOfBlending.ConvexFirst;

            edgeBlend.SetbackOption = (EdgeBlendBuilder.Setback)1;

            edgeBlend.BlendFaceContinuity = EdgeBlendBuilder.FaceContinuity.Tangent;

            // Adds the collector's three edges as one chainset whose radius expression text is
            // 1.2.
            int index = edgeBlend.AddChainset(objects, "1.2");

            Feature feature = edgeBlend.CommitFeature();

            // Cleanup runs after CommitFeature returns: first the face-plane selection data, then
            // the builder, then both zero-valued Inch expressions.
            work.FacePlaneSelectionBuilderData.Destroy(facePlane);

            edgeBlend.Destroy();

            work.Expressions.Delete(expression1);

            work.Expressions.Delete(expression2);

            // The cast throws InvalidCastException if the committed feature is not an EdgeBlend.
            return (EdgeBlend)feature;

        }

    }

}
