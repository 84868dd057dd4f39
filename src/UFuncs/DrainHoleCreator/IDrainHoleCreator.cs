using NXOpen;
using NXOpen.Features;
using Result = Snap.UI.Selection.Result;

namespace TalvaZa.UFuncs.DrainHoleCreator
{
    /// <summary>
    /// The steps of one drain hole, in the order the presenter takes them.
    /// </summary>
    public interface IDrainHoleCreator
    {
        Result SelectFaceAndGetResult();

        Curve[] CreateExtrusionCurves(Result result, IDrainHoleSettings settings);

        Extrude CreateExtrusionCore(Result result, Curve[] curves, IDrainHoleSettings settings);

        BooleanFeature CreateSubtraction(Result result, Extrude extrude, IDrainHoleSettings settings);

        void CleanUp(Result result, Curve[] curves, Extrude extrude, BooleanFeature booleanFeature, IDrainHoleSettings settings);
    }
}
