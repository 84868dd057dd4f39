/*
 * Registers the exporter as a UFunc. The singleton instance's constructor hooks the ExecuteUFunc
 * event to Execute1, and the entry method Execute1 can also be called directly. Execute1
 * constructs ExportSurface, whose constructor performs the whole validation and export. The
 * attributes on Program record the tool's revision history.
 */
using NXOpen;
using NXOpen.UF;
using TalvaZa.Attributes;

namespace TalvaZa.UFuncs.F_ShapeExporter
{
    [UFunc("F_ShapeExporter")]
    [RevisionLog("F Shape Exporter")]
    [RevisionEntry("1.0", "2017", "06", "05")]
    [Revision("1.0.1", "Revision Log Created for NX 11.")]
    [RevisionEntry("1.1", "2017", "08", "22")]
    [Revision("1.1.1", "Signed so it will run outside of WELVANIX.")]
    [RevisionEntry("2.0", "2017", "11", "20")]
    [Revision("2.0.1", "Forced it so that is must be run from a Simulation File. ")]
    [Revision("2.0.2", "If the user doesn't input anything into the Sim# box, then the program will exit.")]
    [Revision("2.0.3", "Fixed bug where the program would end as soon as it got to a layer that didn't have any curves. ")]
    [Revision("2.0.3.1", "Therefore a new component will still be made even if layer 219 (example) is the only layer with curves on it.")]
    [Revision("2.0.4", "Before any component, reference set, or file is created, a list of component names, reference set names, and file path are created. ")]
    [Revision("2.0.4.1", "If any of the current reference sets in the WorkPart match the name of the “to-be” created reference sets, the user is informed and the program exits without creating anything.")]
    [Revision("2.0.4.2", "If any of the file paths in the “to-be” created files exists, the user is informed and the program exits without creating anything.")]
    [Revision("2.0.4.3", "If any of the “to-be” created components display names match a child display name under the simulation, the user is informed and the program exits without creating anything.")]
    [Revision("2.0.5", "Edited the properties of the newly created file. It will now use the “seed-part-metric” template file for Metric sim files and “seed-part-inch” template file for English sim files.")]
    [RevisionEntry("2.1", "2018", "03", "08")]
    [Revision("2.1.1", "Edited the component creation part of the program.")]
    [Revision("2.1.1.1", "The datum csys will now be placed at the absolute of the new component instead of wherever the WCS happens to be at the time of creation.")]
    [RevisionEntry("2.2", "2018", "04", "26")]
    [Revision("2.2.1", "Edited the Regex used to find simulation files and customer numbers in a GFolder. It will allow underscores to be a part of the customer job number.")]
    [Revision("2.2.2", "File created from which the simulation regex is read from. This will allow us to be able to change the regex expression without having to edit the code itself.")]
    [RevisionEntry("2.5", "2019", "07", "11")]
    [Revision("2.5.1", "Updated to use the updated GFolder.")]
    [RevisionEntry("2.6", "2019", "07", "11")]
    [Revision("2.6.1", "Updated to use the updated GFolder.")]
    [RevisionEntry("2.7", "2019", "08", "28")]
    [Revision("2.7.1", "GFolder updated to allow old job number under non welvanix folder.")]
    [RevisionEntry("10.0", "2021", "02", "15")]
    [Revision("10.1", "Revision Log Created for NX 1919.")]
    // ReSharper disable once UnusedMember.Global
    public class Program : UFunc
    {
        // Created once when the class initializes, so the event subscription in the constructor
        // exists before any ExecuteUFunc is raised through it.
        [Singleton]
        // ReSharper disable once UnusedMember.Global
        public static Program StaticInstance { get; } = new Program();

        // Each raise of ExecuteUFunc runs one full export, ignoring the sender and arguments.
        public Program() : base()
        {
            ExecuteUFunc += (sender, args) => Execute1();
        }

        [UFuncEntry]
        public static void Execute1()
        {
            // The object is discarded at once, because construction performs all the work and
            // reports through the info window or message boxes.
            new ExportSurface();
        }
    }

}
