using System;

namespace TalvaZa.Ui
{
    /// <summary>
    /// Each member is a single bit and combines with |, so Selection | Multiple gives 0x0011. None
    /// is 0, which makes HasFlag(None) always true.
    /// </summary>
    [Flags]
    public enum SelectionDescription
    {
        /// <summary>
        /// Value is 0X0000.  Do not describe the action
        /// </summary>
        None = 0X0000,

        /// <summary>
        /// Value is 0X0001.  Use 'Select the &lt;desc&gt;.
        /// </summary>
        Selection = 0x0001,

        /// <summary>
        /// Value is 0X0002.  Use 'Deselect the &lt;desc&gt;'
        /// </summary>
        Deselection = 0X0002,

        /// <summary>
        /// Value is 0X0004.  Use 'Reselect the &lt;desc&gt;'
        /// </summary>
        Reselection = 0X0004,

        /// <summary>
        /// Value is 0X0008.  Use 'single &lt;desc&gt;'
        /// </summary>
        Single = 0X0008,

        /// <summary>
        /// Value is 0X0010.  Use 'multiple &lt;desc&gt;'
        /// </summary>
        Multiple = 0X0010,

        /// <summary>
        /// Value is 0X0020.  Use 'position in &lt;desc&gt;'
        /// </summary>
        SinglePosition = 0X0020,

        /// <summary>
        /// Value is 0X0040.  Use 'rectangle location for &lt;desc&gt;'
        /// </summary>
        RectanglePosition = 0X0040,

        /// <summary>
        /// Value is 0X0080.  Use 'select &lt;desc&gt;'
        /// </summary>
        NameSelection = 0X0080,

        /// <summary>
        /// Value is 0X0100.  Use 'rectangle'.
        /// </summary>
        Rectangle = 0X0100
    }
}
