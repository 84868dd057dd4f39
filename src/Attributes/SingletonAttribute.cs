using System;

namespace TalvaZa.Attributes
{
    /// <summary>
    /// Marks the static property that holds the single instance of a UFunc.
    /// </summary>
    public class SingletonAttribute : Attribute
    {


    }
}
