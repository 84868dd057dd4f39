using System;

namespace TalvaZa.Attributes
{
    /// <summary>
    /// Attribute used for truly identifying the usage of certain libraries belonging in the TalvaZa_DLL as their full names
    /// have the potential to deviate from its original intent and becomes hard to track.
    /// </summary>
    public class UFuncAttribute : Attribute
    {
        /// <summary>
        /// string member containing property UfuncName, to be used according to the constructor for UFuncAttribute and becomes string naming convention for attribute.
        /// </summary>
        public string UfuncName { get; }

        /// <summary>
        /// Constructor for UFunc Attribute that deviates from the base to act as a custom attribute type.
        /// </summary>
        /// <param name="ufuncName">Name of the ufunc attribute to act as it simple name which corresponds to the ufunc about to be implemented.</param>
        public UFuncAttribute(string ufuncName)
        {
            // This name becomes a folder and file-name part of the usage log in UFunc.
            UfuncName = ufuncName;
        }
    }
}
