namespace TalvaZa.UFuncs.DrainHoleCreator
{
    /// <summary>
    /// The values a drain hole is made from; the presenter sets them as the form changes.
    /// </summary>
    public interface IDrainHoleSettings
    {
        double Diameter { get; set; }
        Units DiameterUnits { get; set; }
        bool SubtractHoles { get; set; }
        bool Corners { get; set; }
        bool MidPoints { get; set; }
        int CurveLayer { get; set; }
        int CurveColor { get; set; }
        string ExtrusionName { get; set; }
        string SubtractionName { get; set; }
        string CurveName { get; set; }
        int ExtrusionLayer { get; set; }
        int SubtractionLayer { get; set; }
        double ExtrusionStartLimit { get; set; }
        double ExtrusionEndLimit { get; set; }
        string FeatureGroupName { get; set; }
    }
}
