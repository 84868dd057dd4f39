using System;
using System.Xml.Serialization;

namespace TalvaZa.UFuncs
{
    /// <summary>
    /// special use attribute declared within the UFUNcs namespace to determine usage of ufunc function and base.
    /// </summary>
    [XmlRoot]
    public class UFuncUsage
    {
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor.
        /// </summary>
        public UFuncUsage() { }

        /// <summary>
        /// Constructor for UFuncUsage.
        /// </summary>
        /// <param name="userName">Name of current user of current environment.</param>
        /// <param name="ufuncName">Name of ufunc being used.</param>
        /// <param name="dateTime">Specific DateTime that this object was serialized at the current time of use.</param>
        public UFuncUsage(string userName, string ufuncName, DateTime dateTime)
        {
            // Fields are copied as given; the timestamp is chosen by the caller.
            UserName = userName;
            UfuncName = ufuncName;
            DateTime = dateTime;
        }

        /// <summary>
        /// Member element for storing current username in the environment.
        /// </summary>
        [XmlElement]
        public string UserName { get; set; }

        /// <summary>
        /// Member element for storing current Ufunc name.
        /// </summary>
        [XmlElement]
        public string UfuncName { get; set; }
        /// <summary>
        /// Member element for storing current instance of datetime and time of ufunc execution.
        /// </summary>
        [XmlElement]
        public DateTime DateTime { get; set; }


    }

}
