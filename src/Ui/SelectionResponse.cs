namespace TalvaZa.Ui
{
    /// <summary>
    /// Numbers 5 and 6 have no member, so a raw code cast to this enum may hold an unnamed value.
    /// </summary>
    public enum SelectionResponse
    {
        /// <summary>
        /// Value is 1.  The user picked one or more objects.
        /// </summary>
        PickResponse = 1,

        /// <summary>
        /// Value is 2.  The user picked the OK button.
        /// </summary>
        Ok = 2,

        /// <summary>
        ///  Value is 3.  The user picked the Cancel button.
        /// </summary>
        Cancel = 3,

        /// <summary>
        ///  Value is 4.  The user picked the Back button.
        /// </summary>
        Back = 4,

        /// <summary>
        /// Value is 7.  The user selected an object.
        /// </summary>
        ObjectSelected = 7,

        /// <summary>
        /// Value is 8.  The user selected an object by name.
        /// </summary>
        ObjectSelectedByName = 8
    }
}
