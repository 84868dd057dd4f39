/*
 * Builds a symmetric-offset chamfer with an offset of 1.4 on the edges that bound one named face
 * of the EXTRUDE(2) feature in the work part, and returns it as the CHAMFER mirror result.
 */
using NXOpen;

using NXOpen.Features;

using NXOpen.GeometricUtilities;






using TalvaZa.Extensions;



namespace TalvaZa.UFuncs.MirrorComponents1

{
    public class MirrorChamfer : IMirrorFeature

    {

        public string FeatureType { get; } = "CHAMFER";



        public global::NXOpen.Features.Feature Mirror(global::NXOpen.Features.Feature original)

        {

            ChamferBuilder createChamfer = Globals._WorkPart.Features.CreateChamferBuilder(null);

            using (new global::TalvaZa.Utilities.Destroyer(createChamfer))

            {

                createChamfer.Option = ChamferBuilder.ChamferOption.SymmetricOffsets;

                createChamfer.FirstOffset = "1.4";

                createChamfer.SmartCollector = Globals._WorkPart.ScCollectors.CreateCollector();

                // Both lookups use journal-style names, so they succeed only when a feature and a
                // face with exactly these identifiers exist in the work part.
                Extrude extrude = (Extrude)Globals._WorkPart.Features.FindObject("EXTRUDE(2)");

                Face face = (Face)extrude.FindObject("FACE 130 {(3.5,16.7,2) EXTRUDE(2)}");

                EdgeBoundaryRule edgeBoundaryRule = Globals._WorkPart.ScRuleFactory.CreateRuleEdgeBoundary(new Face[] { face });

                SelectionIntentRule[] rules = new SelectionIntentRule[] { edgeBoundaryRule };

                // Replacing the collector's rules with a single edge-boundary rule selects every
                // edge around that face.
                createChamfer.SmartCollector.ReplaceRules(rules, false);

                return (Chamfer)createChamfer.CommitFeature();

            }

        }

    }

}
