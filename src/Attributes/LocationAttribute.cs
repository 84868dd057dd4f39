using System;

namespace TalvaZa.Attributes
{
    /// <summary>
    /// Attribute for the use Location datatype for ufunc usage.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class LocationAttribute : Attribute
    {
        /// <summary>
        /// Instance of locationproperty to contain detail about attribute and store needed information about the class specified ufunc is linked to.
        /// </summary>
        public string LocationProperty { get; }

        /// <summary>
        /// Contstructor for LocationAtribbute, relevant for getting detail from the path where the ufunc is stored and its accessibility.
        /// </summary>
        /// <param name="locationProperty"></param>
        public LocationAttribute(string locationProperty)
        {
            // Stored as given; this class neither checks nor resolves the value.
            LocationProperty = locationProperty;
        }
    }
}
