using System;
using System.Linq;

namespace TalvaZa.Attributes
{
    /// <summary>
    /// Extension of Attribute created to store revision updates and attach date and month aspects to it to border updates.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class RevisionEntryAttribute : Attribute
    {
        /// <summary>
        /// Year, month and day stay as unparsed strings, so an invalid value such as month "15" is
        /// accepted.
        /// </summary>
        public string RevisionLevel { get; set; }
        public string Year { get; set; }
        public string Month { get; set; }
        public string Day  { get; set; }

        public RevisionEntryAttribute(string revisionLevel, string year, string month, string day)
        {
            RevisionLevel = revisionLevel;
            Year = year;
            Month = month;
            Day = day;
        }
    }
}
