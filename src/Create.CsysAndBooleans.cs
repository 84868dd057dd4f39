/*
 * Builds coordinate systems, datum Csys features and Boolean features in an NX part. The Csys
 * helpers turn a component's placement, or the absolute frame, into an NX matrix and pass it with
 * an origin to the shared CoordinateSystem overload. Each Boolean helper fills a collector-based
 * builder and commits it.
 */
using NXOpen;
using Snap;
using Snap.NX;
using Snap.Geom;

namespace TalvaZa {
    public static partial class Create {

        /// <summary>
        /// Creates a Csys in the part at the component's origin and orientation
        /// </summary>
        public static NXOpen.CartesianCoordinateSystem CoordinateSystem(NXOpen.Part part, NXOpen.Assemblies.Component component, bool isTemporary) =>
            CoordinateSystem(Extensions.Extensions_Component._Origin(component), part.NXMatrices.Create(Extensions.Extensions_Component._Orientation(component)), isTemporary);

        /// <summary>
        /// Creates a Csys in the part at the absolute origin and orientation
        /// </summary>
        public static NXOpen.CartesianCoordinateSystem AbsoluteCoordinateSystem(NXOpen.Part part, bool isTemporary) =>
            CoordinateSystem(Position.Origin, part.NXMatrices.Create(Orientation.Identity), isTemporary);

        /// <summary>
        /// Creates a datum Csys for the given orientation.
        /// </summary>
        public static NXOpen.Features.Feature DatumCsys(NXOpen.Part workPart, Position origin, Orientation orientation)
        {
            // Passing null starts a builder for a new datum Csys instead of editing an existing
            // one.
            var builder = workPart.Features.CreateDatumCsysBuilder(null);
            using (new Utilities.Destroyer(builder))
            {
                // The Csys handed to the builder is created non-temporary (false), in the part
                // that owns the new matrix.
                builder.Csys = CoordinateSystem(origin, workPart.NXMatrices.Create(orientation), false);
                // Commit runs inside the using block, so the feature is returned before the
                // Destroyer is disposed.
                return (NXOpen.Features.Feature)builder.Commit();
            }
        }

        /// <summary>
        /// Substract
        /// </summary>
        public static NXOpen.Features.BooleanFeature Subtract(NXOpen.Part part, NXOpen.Body[] targetBodies, NXOpen.Body[] toolBodies) =>
            BooleanFeature(part, NXOpen.Features.Feature.BooleanType.Subtract, targetBodies, toolBodies);

        /// <summary>
        /// Unite
        /// </summary>
        public static NXOpen.Features.BooleanFeature Unite(NXOpen.Part part, NXOpen.Body[] targetBodies, NXOpen.Body[] toolBodies) =>
            BooleanFeature(part, NXOpen.Features.Feature.BooleanType.Unite, targetBodies, toolBodies);

        /// <summary>
        /// Intersect
        /// </summary>
        public static NXOpen.Features.BooleanFeature Intersect(NXOpen.Part part, NXOpen.Body[] targetBodies, NXOpen.Body[] toolBodies) =>
            BooleanFeature(part, NXOpen.Features.Feature.BooleanType.Intersect, targetBodies, toolBodies);

        /// <summary>
        /// Boolean feature of the given type
        /// </summary>
        public static NXOpen.Features.BooleanFeature BooleanFeature(NXOpen.Part part, NXOpen.Features.Feature.BooleanType booleanType, NXOpen.Body[] targetBodies, NXOpen.Body[] toolBodies)
        {
            var builder = part.Features.CreateBooleanBuilderUsingCollector(null);
            using (new Utilities.Destroyer(builder))
            {
                // Targets are added one by one, and an empty target array adds none. The tool
                // bodies go through a body dumb rule collector that includes sheet bodies.
                builder.Operation = booleanType;
                foreach (var targetBody in targetBodies)
                    builder.Targets.Add(targetBody);
                builder.ToolBodyCollector = BodyDumbRuleCollector(part, toolBodies);
                return (NXOpen.Features.BooleanFeature)builder.Commit();
            }
        }
    }
}
