using System;

namespace TalvaZa.Attributes
{
    /// <summary>
    /// Attribute for UFunc settings on methods and properties, identified by a key.
    /// </summary>
    
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class UFuncSettingsAttribute : Attribute
    {

        /// <summary>
        /// Key that facilitates the caller process to admiinister required information.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// Constructor for UFuncSettingsAttribute.
        /// </summary>
        /// <param name="key">Key that facilitates the caller process to administer required information.</param>
        public UFuncSettingsAttribute(string key)
        {
            // Stored as given; duplicate keys are not detected here.
            Key = key;
        }
    }
}
