namespace TalvaZa.Ui
{
    /// <summary>
    /// Failure is 0, so an unset response reads as Failure.
    /// </summary>
    public enum SelInitResponse
    {
        /// <summary>
        /// Value is 1.  Initiatlization succeeded.
        /// </summary>
        Succes = 1,

        /// <summary>
        /// Value is 0.  Initialization failed.
        /// </summary>
        Failure = 0
    }
}
