using System;

namespace TalvaZa.Attributes
{
    /// <summary>
    /// Attribute for the entry method in a UFunc to indicate that said method should be used as the instance of the program caller.
    /// </summary>
    
    [AttributeUsage(AttributeTargets.Method)]
    public class UFuncEntryAttribute : Attribute
    {
    }
}
