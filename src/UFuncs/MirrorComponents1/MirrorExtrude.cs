/*
 * Builds an extrude feature in the work part from the edges that bound face FACE 4 of BLOCK(1),
 * and returns it as the EXTRUDE mirror result. A section is filled with an edge-boundary rule on
 * that face, and the extrude direction is taken from the same face. The boolean, limit, draft and
 * offset values are fixed expression strings. The Destroyer wrapping the builder is disposed when
 * the using block exits.
 */
using NXOpen.Assemblies;

using NXOpen.Features;

using NXOpen;

using NXOpen.GeometricUtilities;

using System;



using TalvaZa.Extensions;

using unit = NXOpen.Unit;

using section = NXOpen.Section;



namespace TalvaZa.UFuncs.MirrorComponents1

{
    public class MirrorExtrude : IMirrorFeature

    {

        public string FeatureType { get; } = "EXTRUDE";



        public Feature Mirror(Feature original)

        {

            ExtrudeBuilder extrudeBuilder = Globals._WorkPart.Features.CreateExtrudeBuilder(null);

            using (new Utilities.Destroyer(extrudeBuilder))

            {

                // The arguments are chaining tolerance, distance tolerance and angle tolerance, in
                // that order; the same chaining and distance values are assigned again further
                // down.
                section section1 = Globals._WorkPart.Sections.CreateSection(0.00038, 0.0004, 0.5);

                extrudeBuilder.Section = section1;

                extrudeBuilder.AllowSelfIntersectingSection(true);

                unit units = extrudeBuilder.Draft.FrontDraftAngle.Units;

                Expression expression14 = Globals._WorkPart.Expressions.CreateSystemExpressionWithUnits("2.00", units);

                extrudeBuilder.DistanceTolerance = 0.0004;

                // Create makes a new body, so the null target body set here and again below does
                // not join the extrude to existing solids.
                extrudeBuilder.BooleanOperation.Type = NXOpen.GeometricUtilities.BooleanOperation.BooleanType.Create;

                Body[] bodyArray1 = new Body[1];

                Body body1 = null;

                bodyArray1[0] = body1;

                extrudeBuilder.BooleanOperation.SetTargetBodies(bodyArray1);

                // Start and end limits are expression text, so the extrude spans from 2.9 to 9.7
                // along the direction set below.
                extrudeBuilder.Limits.StartExtend.Value.RightHandSide = "2.9";

                extrudeBuilder.Limits.EndExtend.Value.RightHandSide = "9.7";

                extrudeBuilder.BooleanOperation.Type = NXOpen.GeometricUtilities.BooleanOperation.BooleanType.Create;

                Body[] bodyArray2 = new Body[1];

                bodyArray2[0] = body1;

                extrudeBuilder.BooleanOperation.SetTargetBodies(bodyArray2);

                extrudeBuilder.Draft.FrontDraftAngle.RightHandSide = "2";

                extrudeBuilder.Draft.BackDraftAngle.RightHandSide = "2";

                extrudeBuilder.Offset.StartOffset.RightHandSide = "0";

                // Start and end offsets of 0 and 0.25 are expression text, and their difference of
                // 0.25 is the offset width.
                extrudeBuilder.Offset.EndOffset.RightHandSide = "0.25";

                SmartVolumeProfileBuilder smartVolumeProfile = extrudeBuilder.SmartVolumeProfile;

                smartVolumeProfile.OpenProfileSmartVolumeOption = false;

                smartVolumeProfile.CloseProfileRule = SmartVolumeProfileBuilder.CloseProfileRuleType.Fci;

                section1.DistanceTolerance = 0.0004;

                section1.ChainingTolerance = 0.00038;

                section1.SetAllowedEntityTypes(Section.AllowTypes.CurvesAndPoints);

                Face[] v1 = new Face[1];

                Block block1 = (Block)Globals._WorkPart.Features.FindObject("BLOCK(1)");

                Face face1 = (Face)block1.FindObject("FACE 4 {(3.5,7,2) BLOCK(1)}");

                v1[0] = face1;

                EdgeBoundaryRule edgeBoundaryRule1 = Globals._WorkPart.ScRuleFactory.CreateRuleEdgeBoundary(v1);

                section1.AllowSelfIntersection(true);

                SelectionIntentRule[] rules1 = new SelectionIntentRule[1];

                rules1[0] = edgeBoundaryRule1;

                NXObject xObject1 = null;

                Point3d point3d1 = new Point3d(3.161753672216043, 7.0, 2.4918877124030256);

                // The help point, whose y of 7 matches the point in the face's name, is passed
                // with face1 as the seed; null fills both connector arguments.
                section1.AddToSection(rules1, face1, xObject1, xObject1, point3d1, Section.Mode.Create, false);

                // The direction follows face1's normal in the forward sense, and the limits above
                // are measured along it.
                Direction direction1 = Globals._WorkPart.Directions.CreateDirection((IParameterizedSurface)face1, Sense.Forward, NXOpen.SmartObject.UpdateOption.WithinModeling);

                extrudeBuilder.Direction = direction1;

                ScCollector collector1 = Globals._WorkPart.ScCollectors.CreateCollector();

                Face[] v2 = new Face[1];

                v2[0] = face1;

                FaceDumbRule faceDumbRule1 = Globals._WorkPart.ScRuleFactory.CreateRuleFaceDumb(v2);

                SelectionIntentRule[] rules2 = new SelectionIntentRule[1];

                rules2[0] = faceDumbRule1;

                collector1.ReplaceRules(rules2, false);

                extrudeBuilder.ParentFeatureInternal = false;

                // The cast throws if the committed feature is not an Extrude; the Destroyer is
                // still disposed on the way out.
                return (Extrude)extrudeBuilder.CommitFeature();

            }

        }

    }

}
