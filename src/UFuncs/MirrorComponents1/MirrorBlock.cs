/*
 * Builds a block feature in the work part from a fixed orientation, origin and lengths, and
 * returns it as the mirror result for BLOCK features.
 */
using NXOpen;

using NXOpen.GeometricUtilities;

using NXOpen.Features;

using NXOpen.Assemblies;

using Snap;

using Plane = NXOpen.Plane;





using TalvaZa.Extensions;

using TalvaZa.Utilities;



namespace TalvaZa.UFuncs.MirrorComponents1

{
    public class MirrorBlock : IMirrorFeature

    {

        public string FeatureType { get; } = "BLOCK";



        public Feature Mirror(Feature original)

        {

            BlockFeatureBuilder createBlock = Globals._WorkPart.Features.CreateBlockFeatureBuilder(null);

            using (new Destroyer((Builder)createBlock))

            {

                createBlock.SetOrientation((Vector3d)Snap.Vector.AxisX, (Vector3d)Snap.Vector.AxisY);

                // The lengths are expression strings, giving a 5 by 6 by 4 block along the axes
                // set above.
                createBlock.SetOriginAndLengths((Point3d)new Position(1, 1), "5", "6", "4");

                // The using block disposes the Destroyer as this return leaves it, and the cast
                // throws if Commit yields something other than a Block.
                return (Block)createBlock.Commit();

            }

        }

    }

}
