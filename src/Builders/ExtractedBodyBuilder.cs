using NXOpen;
using NXOpen.Features;
using System;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder for Extracted Body Type of Feature which is used to body part of objects of arguments.
    /// </summary>
    public class ExtractedBodyBuilder
    {

    }
}
