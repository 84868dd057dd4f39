using System.IO;

namespace TalvaZa.UFuncs.AddFasteners1
{
    /// <summary>
    /// Holds one list box entry: the text shown and the value handed back when it is picked.
    /// </summary>
    public struct ListBoxItem
    {
        /// <summary>
        /// Create a ListBoxItem based on a Filepath
        /// </summary>
        /// <param name="filePath"></param>
        public ListBoxItem(string filePath) : this(Path.GetFileNameWithoutExtension(filePath), filePath)
        { }

        /// <summary>
        /// Create a ListBoxItem with a display and a value
        /// </summary>
        /// <param name="display"></param>
        /// <param name="value"></param>
        public ListBoxItem(string display, string value)
        {
            Display = display;
            Value = value;
        }

        /// <summary>
        /// Value to be Displayed in the list box
        /// </summary>
        public string Display { get; }

        /// <summary>
        /// Value to be Returned
        /// </summary>
        public string Value { get; }
    }
}
