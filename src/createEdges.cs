using NXOpen;
using Snap;
using Snap.NX;
using Snap.Geom;

namespace TalvaZa {
    public static partial class Create {

    }
}
