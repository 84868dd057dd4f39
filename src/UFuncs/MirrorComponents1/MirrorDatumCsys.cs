/*
 * Creates a datum coordinate system feature in the work part at the absolute origin with identity
 * orientation, and returns it as the DATUM_CSYS mirror result.
 */
using NXOpen;

using NXOpen.Features;

using NXOpen.Assemblies;

using NXOpen.GeometricUtilities;

using Snap;





using TalvaZa.Extensions;

using NU = NXOpen.Utilities;



namespace TalvaZa.UFuncs.MirrorComponents1

{
    public class MirrorDatumCsys : IMirrorFeature

    {

        public string FeatureType { get; } = "DATUM_CSYS";



        public Feature Mirror(Feature original)

        {

            DatumCsysBuilder createDatumCsys = Globals._WorkPart.Features.CreateDatumCsysBuilder(null);

            using (new Utilities.Destroyer(createDatumCsys))

            {

                // The builder takes an existing coordinate system object, so the csys is created
                // first and assigned before Commit.
                CartesianCoordinateSystem csys = Extensions_Csys._CreateCsys(Globals._WorkPart, Position.Origin, Orientation.Identity, false);

                createDatumCsys.Csys = csys;

                return (DatumCsys)createDatumCsys.Commit();

            }

        }

    }

}
