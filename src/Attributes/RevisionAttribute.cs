using System;
using System.Collections.Generic;
using System.Linq;

namespace TalvaZa.Attributes
{
    /// <summary>
    /// Extension of Attribute class that updates and stores revision notes which are updated by the creator to easily determine the current stage of the program.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class RevisionAttribute : Attribute
    {
        /// <summary>
        /// Revision level attribute updated to store current numbering and/or alphabetical.
        /// </summary>
        public string RevisionLevel { get; }
        /// <summary>
        /// Revision message updated to convey the revisionlevel item as a message to make note of what changes or is updated in the program.
        /// </summary>
        public string RevisionMessage { get; private set; }
        /// <summary>
        /// Named form of the revision message, for revision logs that give the level alone.
        /// </summary>
        public string CHANGE { get => RevisionMessage; set => RevisionMessage = value; }
        /// <summary>
        /// Numbered to partition the Revisionlevel message indicated in the codebody and accordingly updated.
        /// </summary>
        public int[] Levels { get; }
        public RevisionAttribute(string revisionLevel, string revisionMessage = null)
        {
            RevisionLevel = revisionLevel;
            RevisionMessage = revisionMessage;

            // Splits on dots and drops parts that are not integers. Example: "10.1a.3" gives
            // Levels {10, 3}. A null revisionLevel throws here.
            var tmpLevel = revisionLevel.Split('.');
            var items = new List<int>();

            foreach (var s in tmpLevel)
            {
                if(!int.TryParse(s, out int n))
                {
                    continue;
                }
                items.Add(n);
            }
            Levels = items.ToArray();
        }
    }
}
