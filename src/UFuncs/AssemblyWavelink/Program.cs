/*
 * Binds the Assembly Wavelink user function to the form type MainForm1 through its generic base
 * and exposes a single shared instance.
 */
using TalvaZa.UFuncs.AssemblyWavelink;
using System;
using TalvaZa.Attributes;
using NXOpen;
using NXOpenUI;
using Snap;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
    [UFunc("AssemblyWavelink")]
    [RevisionEntry("2.0", "2016", "12", "29")]
    [Revision("2.0.1", "First release of redesigned Assembly Wave Link.")]
    [RevisionEntry("2.1", "2016", "12", "29")]
    [Revision("2.1.1", "Added Minimize and exit button back to form.")]
    [Revision("2.1.2", "Changed Target Filter so that assembly holders have to end with, and not just contain the assembly letters.")]
    [Revision("2.1.3", "Linked bodies will be created on layer 99 and automatically added to the current targets reference set.")]
    [Revision("2.1.4", "Fixed issue with it not being able to find a component to quick make it the workpart.")]
    [Revision("2.1.4.1", "We did this so that the extra features don’t show up in the assembly holder Part navigator.")]
    [Revision("2.1.5", "Moved the actual function code from TalvaZa to the assembly wavelink folder.")]
    [Revision("2.1.5.1", "This was done to help prevent accidental editing of the Assembly wavelink class further down the road.")]
    [Revision("2.1.6", "Removed physical Exit button.")]
    [Revision("2.1.7", "Edited the Boolean Reference Set Selection Box.")]
    [Revision("2.1.7.1", "Multiple Boolean Tools Selected")]
    [Revision("2.1.7.2", "“Multiple Tools”")]
    [Revision("2.1.7.3", "One Tool")]
    [Revision("2.1.7.4", "If Layout or Blank is selected, then it will show the “Component Name”, else it will show the displayName.")]
    [RevisionEntry("2.2", "2017", "01", "03")]
    [Revision("2.2.1", "Fixed bug that occurs when the user selects a Target Body that is set to “Entire Part”.")]
    [RevisionEntry("2.3", "2017", "01", "04")]
    [Revision("2.3.1", "Edited the way the reference sets show up in the SelectionBox when you select a single tool that is either a layout or a blank.")]
    [Revision("2.3.1.1", "Use to be in the order of ")]
    [Revision("2.3.1.2", "01-Body")]
    [Revision("2.3.1.3", "02-Body")]
    [Revision("2.3.1.4", "03-Body")]
    [Revision("2.3.1.5", "01-Punch")]
    [Revision("2.3.1.6", "02-Punch")]
    [Revision("2.3.1.7", "03-Punch")]
    [Revision("2.3.1.8", "01-Die")]
    [Revision("2.3.1.9", "02-Die")]
    [Revision("2.3.1.10", "03-Die")]
    [Revision("2.3.1.11", "Now it will look like this")]
    [Revision("2.3.1.12", "01-Body")]
    [Revision("2.3.1.13", "01-Die")]
    [Revision("2.3.1.14", "01-Punch")]
    [Revision("2.3.1.15", "02-Body")]
    [Revision("2.3.1.16", "02-Die")]
    [Revision("2.3.1.17", "02-Punch")]
    [Revision("2.3.1.18", "03-Body")]
    [Revision("2.3.1.19", "03-Die")]
    [Revision("2.3.1.20", "03-Punch")]
    [RevisionEntry("2.4", "2017", "01", "30")]
    [Revision("2.4.1", "Fixed bug where during the Boolean selection, an extra Undo Mark was being inserted so one Ctrl-Z didn't properly return it to the state of the previous Boolean subtraction, which resulted in the updates being turned off.")]
    [Revision("2.4.2", "This problem was taken care of by making a new SelectionDialog to select the reference set and using ShowDialog()instead of Show(). This created the reference set window on the same thread and did not insert a new undo mark.")]
    [Revision("2.4.3", "If the updates are off, then you will not be able to create or delete anything. Clicking the action or a deleting a line will result in nothing happening leaving you thinking there is something wrong with the session but it is actually just pending an update until it is turned back on.")]
    [RevisionEntry("2.5", "2017", "03", "03")]
    [Revision("2.5.1", "Fixed issue with Jack Screws and Jig Jacks being included with wave link and subtract when using the “Cbore Subtract button”.")]
    [Revision("2.5.1.1", "NX 11")]
    [RevisionEntry("2.6", "2017", "06", "23")]
    [Revision("2.6.1", "Made it so that when you click one of the Boolean tools, and make you selection, the reference set box that pops up will now open at the location the your mouse is currently at.")]
    [Revision("2.6.2", "Fixed issue during “Boolean Subtraction” where if a component is selected and it has more than one solid body in the selected reference set, only the first body would be subtracted. All bodies are subtracted now.")]
    [RevisionEntry("2.7", "2017", "08", "22")]
    [Revision("2.7.1", "Signed so it can run outside of WELVANIX")]
    [RevisionEntry("2.8", "2017", "08", "30")]
    [Revision("2.8.1", "Added blank tool component checkbox. CIT-2017-0036")]
    [Revision("2.8.1.1", "If checked on all selected tools will be blanked off after the assembly wavelink action is performed.")]
    [Revision("2.8.2", "Made it so that the “BODY” reference set will not appear as a selectable reference set when using one of the “Boolean” buttons on the form. Notable exception: “BODY” ref set will still be selectable with the “Link” button. CIT-2017-0025")]
    [RevisionEntry("2.9", "2017", "09", "08")]
    [Revision("2.9.1", "Added validation check")]
    [RevisionEntry("2.91", "2017", "12", "18")]
    [Revision("2.91.1", "Edited the Blank Tool Components functionality.")]
    [Revision("2.91.1.1", "\tIf you select one of the “Fasteners” buttons. The fasteners owning component will be blanked off you check the blank box.")]
    [RevisionEntry("10", "2021", "02", "16")]
    [Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program : UFuncWithForm<MainForm1>
    {
        // Public and parameterless, so the type can also be created apart from the shared instance
        // below.
        public Program()
        {
        }
        // The auto-property initialiser runs once, during type initialisation, so every read
        // returns the same object.
        [Singleton]
        public static Program StaticInstance { get; } = new Program();
    }
}
