using System;
using System.Linq;
using NXOpen;
using NXOpen.Features;
using Snap;
using Result = Snap.UI.Selection.Result;
using TalvaZa.Extensions;

namespace TalvaZa.UFuncs.DrainHoleCreator
{
    /// <summary>
    /// Makes a drain hole in the work part: a circle at the corner or edge midpoint of the picked
    /// face nearest the pick, extruded along the face's normal and subtracted from the face's body.
    /// </summary>
    public class DrainHoleCreator : IDrainHoleCreator
    {
        public Result SelectFaceAndGetResult() => Ui.Selection.SelectSingleFaceWithResult();

        /// <summary>
        /// The circle of the diameter in the face's plane, at the corner or edge midpoint of the
        /// face nearest the picked point, as the settings allow; none when they allow neither.
        /// </summary>
        public Curve[] CreateExtrusionCurves(Result result, IDrainHoleSettings settings)
        {
            var face = PickedFace(result);
            var edges = face.GetEdges();
            var positions = (settings.Corners ? edges.SelectMany(edge => edge._Positions()) : new Position[0])
                .Concat(settings.MidPoints ? edges.Select(edge => edge._MidPoint()) : new Position[0]).ToArray();
            if (positions.Length == 0) return new Curve[0];
            var center = positions.OrderBy(position => Vector.Norm(position - result.PickedPoint)).First();
            var part = Globals._WorkPart;
            var circle = part.Curves.CreateArc(center, part.NXMatrices.Create(new Orientation(face._NormalVector())),
                InPartUnits(settings.Diameter, settings.DiameterUnits) / 2, 0, 2 * Math.PI);
            circle.Color = settings.CurveColor;
            circle.Layer = settings.CurveLayer;
            circle.SetName(settings.CurveName);
            return new Curve[] { circle };
        }

        /// <summary>
        /// The curves extruded along the face's normal from the start to the end limit.
        /// </summary>
        public Extrude CreateExtrusionCore(Result result, Curve[] curves, IDrainHoleSettings settings)
        {
            var face = PickedFace(result);
            var part = Globals._WorkPart;
            var extrude = Create.Extrude(part, $"{InPartUnits(settings.ExtrusionStartLimit, settings.DiameterUnits)}",
                $"{InPartUnits(settings.ExtrusionEndLimit, settings.DiameterUnits)}", Create.Section(part, Create.CurveDumbRule(part, curves)),
                part.Directions.CreateDirection(Position.Origin, face._NormalVector(), SmartObject.UpdateOption.WithinModeling));
            extrude.SetName(settings.ExtrusionName);
            foreach (var body in extrude.GetBodies())
                body.Layer = settings.ExtrusionLayer;
            return extrude;
        }

        /// <summary>
        /// The extrusion subtracted from the body of the picked face.
        /// </summary>
        public BooleanFeature CreateSubtraction(Result result, Extrude extrude, IDrainHoleSettings settings)
        {
            var subtraction = Create.Subtract(Globals._WorkPart, PickedFace(result).GetBody(), extrude.GetBodies());
            subtraction.SetName(settings.SubtractionName);
            foreach (var body in subtraction.GetBodies())
                body.Layer = settings.SubtractionLayer;
            return subtraction;
        }

        /// <summary>
        /// Turns off the highlighting the pick left.
        /// </summary>
        public void CleanUp(Result result, Curve[] curves, Extrude extrude, BooleanFeature booleanFeature, IDrainHoleSettings settings) =>
            Extensions_Session.CleanUpHighlight();

        private static Face PickedFace(Result result) => (Face)result.Object.NXOpenTaggedObject;

        private static double InPartUnits(double value, Units units)
        {
            var partUnits = Globals._WorkPart.PartUnits;
            if (units == Units.Inches && partUnits == BasePart.Units.Millimeters) return value * 25.4;
            if (units == Units.Millimeters && partUnits == BasePart.Units.Inches) return value / 25.4;
            return value;
        }
    }
}
