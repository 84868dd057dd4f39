/*
 * Builds datum plane features, plain planes and WAVE-linked datums from an existing datum plane.
 * The two constrained builders differ only in how they set the expression text. Each one
 * configures a distance-method plane on the given datum, sets its expression, evaluates, and
 * commits a DatumPlaneFeature inside a Destroyer scope. _CreatePlane copies the datum's origin and
 * normal into a new plane with a chosen update option. _LinkDatumPlane links the datum into the
 * work part through a WAVE datum builder.
 */
using NXOpen;
using NXOpen.Features;
using Snap;

namespace TalvaZa.Extensions
{
    public static class Extensions_DatumPlane
    {
        public static DatumPlaneFeature _CreateConstrainedDatumPlaneFeature(this DatumPlane plane1, Expression expression)
        {
            // The cast to Part throws InvalidCastException if the datum's owning part is not a
            // Part; the new feature is built in that part.
            var part = (Part)plane1.OwningPart;
            var builder = part.Features.CreateDatumPlaneBuilder(null);
            using (new TalvaZa.Utilities.Destroyer(builder))
            {
                var plane = builder.GetPlane();
                // Origin and matrix start at the absolute origin and identity before the method
                // and geometry are set.
                plane.Origin = Position.Origin;
                plane.Matrix = Orientation.Identity;
                plane.SetUpdateOption(SmartObject.UpdateOption.WithinModeling);
                // The distance method takes plane1 as its only reference geometry, and the
                // distance comes from the expression text set below.
                plane.SetMethod(PlaneTypes.MethodType.Distance);
                plane.SetGeometry(new NXObject[] { plane1 });
                plane.SetFlip(false);
                plane.SetReverseSide(false);
                // The right-hand side refers to the expression by its part's leaf name. For
                // example, an expression named p12 in a part with leaf bracket gives
                // "bracket"::p12.
                plane.Expression.RightHandSide = $"\"{expression.OwningPart.Leaf}\"::{expression.Name}";
                plane.SetAlternate(PlaneTypes.AlternateType.One);
                plane.RemoveOffsetData();
                // Evaluate runs after every setting is in place, so the plane reflects the method,
                // geometry and expression before Commit.
                plane.Evaluate();
                builder.ResizeDuringUpdate = true;
                return (DatumPlaneFeature)builder.Commit();
            }
        }

        public static DatumPlaneFeature _CreateConstrainedDatumPlaneFeature(this DatumPlane plane1, string expression)
        {
            var part = (Part)plane1.OwningPart;
            var builder = part.Features.CreateDatumPlaneBuilder(null);
            using (new TalvaZa.Utilities.Destroyer(builder))
            {
                var plane = builder.GetPlane();
                plane.Origin = Position.Origin;
                plane.Matrix = Orientation.Identity;
                plane.SetUpdateOption(SmartObject.UpdateOption.WithinModeling);
                plane.SetMethod(PlaneTypes.MethodType.Distance);
                plane.SetGeometry(new NXObject[] { plane1 });
                plane.SetFlip(false);
                plane.SetReverseSide(false);
                // The text is assigned unchanged; unlike the Expression overload, no part
                // qualifier is added.
                plane.Expression.RightHandSide = expression;
                plane.SetAlternate(PlaneTypes.AlternateType.One);
                plane.RemoveOffsetData();
                plane.Evaluate();
                builder.ResizeDuringUpdate = true;
                return (DatumPlaneFeature)builder.Commit();
            }
        }

        public static Plane _CreatePlane(this DatumPlane datumPlane)
            => datumPlane._CreatePlane(SmartObject.UpdateOption.WithinModeling);

        public static Plane _CreatePlane(this DatumPlane datumPlane, SmartObject.UpdateOption updateOption)
        {
            var part = (Part)datumPlane.OwningPart;
            // The new plane takes only the datum's origin and normal and is created in the datum's
            // owning part.
            return part.Planes.CreatePlane(datumPlane.Origin, datumPlane.Normal, updateOption);
        }

        public static WaveDatum _LinkDatumPlane(this DatumPlane datumPlane)
        {
            // The builder is created in the work part, whichever part owns the datum.
            var builder = Globals._WorkPart.Features.CreateWaveDatumBuilder(null);
            try
            {
                builder.Associative = true;
                builder.Datums.Add(datumPlane);
                // Associative is switched on, and the work part is the parent part.
                builder.ParentPart = WaveDatumBuilder.ParentPartType.WorkPart;
                return (WaveDatum)builder.Commit();
            }
            finally
            {
                // Destroy runs in finally, so the builder is freed even when Commit throws.
                builder.Destroy();
            }
        }
    }
}
