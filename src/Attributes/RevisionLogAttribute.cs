using System;

namespace TalvaZa.Attributes
{
    /// <summary>
    /// Special attribute containing the name of revision log.
    /// </summary>
    
    public class RevisionLogAttribute : Attribute
    {
        /// <summary>
        /// Revision name of log attribute.
        /// </summary>
        public string RevisionName { get; }

        /// <summary>
        /// Constructor method for RevisionLog that takes revisionName as its argument.
        /// </summary>
        /// <param name="revisionName"></param>
        public RevisionLogAttribute(string revisionName)
        {
            // Stores the log name without checking it.
            RevisionName = revisionName;
        }

    }
}
