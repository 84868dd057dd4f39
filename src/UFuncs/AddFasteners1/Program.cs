/*
 * Registers the AddFasteners1 command as a UFunc that shows MainFormAddFasteners, and exposes one
 * shared instance through StaticInstance.
 */
using TalvaZa.Attributes;
using TalvaZa.src.UFuncs.AddFasteners1;

namespace TalvaZa.UFuncs.AddFasteners1
{
    [UFunc("AddFasteners1")]
    [RevisionEntry("1.0", "2017", "06", "12")]
    [Revision("1.0.1", "Revision Log Created for NX 9")]
    public class Program : UFuncWithForm<AddFasteners.MainFormAddFasteners>
    {
        #region Constructors

        [Singleton]
        public static Program StaticInstance { get; } = new Program();

        public Program()
        {
        }

        #endregion Constructors
    }
}
