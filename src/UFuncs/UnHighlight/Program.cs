/*
 * A UFunc that, each time it runs, turns off all highlighting in the NX session through a
 * part-cleanup object and reports start and finish on the prompt line.
 */
using TalvaZa.Attributes;
using TalvaZa.Extensions;
using TalvaZa.UFuncs;
using NXOpen;

namespace TalvaZa.UFuncs.UnHighlight
{
    [UFunc("UnHighlight")]
    [RevisionLog("UnHighlight")]
    [RevisionEntry("10.0", "2021", "02", "15")]
    [Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program : UFunc
    {
        /// <summary>
        /// The constructor attaches the execute handler, so this single instance carries the
        /// cleanup logic.
        /// </summary>
        [Singleton]
        public static Program StaticInstance { get; } = new Program();

        public Program() : base()
        {
            //Turns off highlighting in the session when the ufunc is executed.
            ExecuteUFunc += (sender, args) =>
            {
                Globals.Prompt("UnHighlight executed.");
                PartCleanup objCleanup = Globals.TheSession.NewPartCleanup();
                objCleanup.TurnOffHighlighting = true;
                objCleanup.DoCleanup();
                // Runs only after DoCleanup has applied the setting; if DoCleanup throws, this
                // line is skipped.
                objCleanup.Dispose();
                Globals.Prompt("UnHighlight complete.");
            };
        }
    }
}
