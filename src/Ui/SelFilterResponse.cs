namespace TalvaZa.Ui
{
    /// <summary>
    /// Reject is 0, so default(SelFilterResponse) rejects the object.
    /// </summary>
    public enum SelFilterResponse
    {
        /// <summary>
        /// Value is 1.  If the object is accepted by the filter.
        /// </summary>
        Accept = 1,

        /// <summary>
        /// Value is 0.  If the object is not accepted by the filter.
        /// </summary>
        Reject = 0
    }
}
