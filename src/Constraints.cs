using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Positioning;

namespace TalvaZa
{
    /// <summary>
    /// Declares no members, so it only reserves the name in this namespace.
    /// </summary>
    public class Constraints
    {
	}
}
