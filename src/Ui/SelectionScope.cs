namespace TalvaZa.Ui
{
    /// <summary>
    /// Numbers match Scope in AddFasteners and AssemblyWavelink, so casts between them keep
    /// meaning. There is no member for 2, and NoChange takes the 0 that the other enums call
    /// UseDefault.
    /// </summary>
    public enum SelectionScope
    {
        /// <summary>
        /// Value is 0.  With the new method, this option contains no code. The selection box opens within the current work part,
        /// and restricts choices to objects in that part; just like UseDefault.
        /// </summary>
        NoChange = 0,

        /// <summary>
        /// Value is 1.  With the new method, this option contains no code. All objects in the current work part are
        /// filtered in (selectable) while the rest are filtered out of (unable to pick in) the selection box.
        /// </summary>
        WorkPart = 1,

        /// <summary>
        /// Value is 3.  When you use this method, the Selection dialog box opens with Assembly selection enabled.
        /// The cursor is in assembly selection mode, and you can select
        /// an object in this or any other assembly part (you do not have to sub-select part components for selection).
        /// </summary>
        AnyInAssembly = 3,

        /// <summary>
        /// Value is 4.  With the new method, this option contains no code. This option opens the selection box and the non-work parts
        /// in the assembly, allowing you to select part members from other parts in the assembly.
        /// </summary>
        WorkPartAndOcc = 4
    }
}
