using Snap;
using TalvaZa.Extensions;

namespace TalvaZa.UFuncs.AddFasteners
{
    public sealed partial class AddFastUF
    {
        /// <summary>
        /// An orientation given in the WCS, in the coordinates of the work part (absolute when the
        /// work part is displayed, else those of the work component).
        /// </summary>
        public static Orientation MapWcsToWork(Orientation orientation)
        {
            var absolute = orientation._MapFromCsysToAbsolute(Globals.WcsOrientation);
            return Globals._WorkComponent == null ? absolute : absolute._MapFromCsysToCsys(Orientation.Identity, Globals._WorkComponent._Orientation());
        }

        /// <summary>
        /// A position in the work part's coordinates, in absolute.
        /// </summary>
        public static Position MapWorkToAbsolute(Position position) =>
            Globals._WorkComponent == null ? position : position._MapFromComponentToAbsolute(Globals._WorkComponent);

        /// <summary>
        /// An orientation in the work part's coordinates, in absolute.
        /// </summary>
        public static Orientation MapWorkToAbsolute(Orientation orientation) =>
            Globals._WorkComponent == null ? orientation : orientation._MapFromComponentToAbsolute(Globals._WorkComponent);
    }
}
