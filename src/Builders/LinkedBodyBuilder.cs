using NXOpen;
using NXOpen.Features;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder for working with Linked Body Feature and its types such as linked Curves, Body and variations.
    /// </summary>
    public class LinkedBodyBuilder
    {

    }
}
