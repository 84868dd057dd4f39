using System;

namespace TalvaZa.Attributes
{
    /// <summary>
    /// Marker attribute for form usage in a UFunc.
    /// </summary>

    public class FormAttribute : Attribute
    {


    }
}
