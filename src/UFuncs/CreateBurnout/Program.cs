/*
 * Declares the entry class of the CreateBurnout command, a UFuncWithForm built on MainForm1 that
 * carries its command name and revision history as attributes and exposes one shared static
 * instance.
 */
using TalvaZa.Attributes;

namespace TalvaZa.UFuncs.CreateBurnout
{
    /// <summary>
    /// The string given to UFunc names the command, and the RevisionLog, RevisionEntry and Revision
    /// attributes below record the version history as data on the class.
    /// </summary>
    [UFunc("CreateBurnout")]
    [RevisionLog("Create Burnout")]
    [RevisionEntry("1.0", "2017", "06", "05")]
    [Revision("1.0.1", "Revision Log Created for NX 11.")]
    [RevisionEntry("1.1", "2017", "08", "22")]
    [Revision("1.1.1", "Signed so it will run outside of WELVANIX.")]
    [RevisionEntry("1.2", "2018", "01", "10")]
    [Revision("1.2.1", "Added try and catch to a few form methods.")]
    [Revision("1.2.2", "Now performing a .ToUpper on the attribute value before comparison.")]
    [RevisionEntry("1.3", "2018", "03", "05")]
    [Revision("1.3.1", "Fixed bug where a burnout wasn't being made because Part and Component Attributes didn't match up.")]
    [Revision("1.3.1.1", "This would allow the program to expect a burnout to be made but since the component attribute didn't match, it would fail.")]
    [Revision("1.3.2", "Added revision number to form.")]
    [Revision("1.3.3", "Removed Minimize and Maximize buttons.")]
    [Revision("1.3.4", "Consolidated code.")]
    [Revision("1.3.4.1", "Now the “Select” and “Select All” click actions go to the same method.")]
    [RevisionEntry("10", "2021", "02", "16")]
    [Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program : UFuncWithForm<MainForm1>
    {
        /// <summary>
        /// Takes no arguments and adds no setup beyond the base class constructor.
        /// </summary>
        public Program() { }

        /// <summary>
        /// The static initializer builds this instance once, and with no setter every read returns
        /// that same object.
        /// </summary>
        [Singleton]
        public static Program StaticInstance { get; } = new Program();
    }
}
