using NXOpen;
using NXOpen.Features;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder for EdgeBlend Command and its subclasses to extend specific functionalities required.
    /// </summary>
    public class EdgeBlendBuilder
    {

    }
}
