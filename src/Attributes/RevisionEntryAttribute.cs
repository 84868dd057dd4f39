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
        /// <summary>
        /// Named forms of the date, for revision logs that give the level alone.
        /// </summary>
        public string YEAR { get => Year; set => Year = value; }
        public string MONTH { get => Month; set => Month = value; }
        public string DAY { get => Day; set => Day = value; }

        public RevisionEntryAttribute(string revisionLevel, string year = null, string month = null, string day = null)
        {
            RevisionLevel = revisionLevel;
            Year = year;
            Month = month;
            Day = day;
        }
    }
}
