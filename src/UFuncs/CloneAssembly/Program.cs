/*
 * Registers the CloneAssembly command as a UFunc whose user interface is MainForm1 through the
 * UFuncWithForm base, with revision metadata attributes and one shared Program instance.
 */
using TalvaZa.Attributes;
using TalvaZa.Extensions;
using TalvaZa.JobFolders;
using NXOpen;

namespace TalvaZa.UFuncs.CloneAssembly
{
    [UFunc("CloneAssembly")]
    [RevisionLog("Convert Spline To Circle.")]
    [RevisionEntry("1.0", "2017", "06", "05")]
    [Revision("1.0.1", "Revision Log Created for NX 11.")]
    [RevisionEntry("1.1", "2017", "08", "22")]
    [Revision("1.1.1", "Signed so it will run outside of WELVANIX.")]
    [RevisionEntry("1.2", "2019", "10", "30")]
    [Revision("1.2.1", "Clone will now check to see if strip is already cloned during clone operation.")]
    [RevisionEntry("1.3", "2020", "02", "18")]
    [Revision("1.3.1", "Fixed issue where lift strip in prog die sometimes went in the wrong direction.")]
    [Revision("1.3.2", "Fixed issue where lower and upper plates had extra solid bodies in it.")]
    [Revision("1.3.3", "Fixed issue where the strip control and the dieset control wasn't being properly replaced throughout the assembly. Includes all 000 part files.")]
    [RevisionEntry("10", "2021", "02", "16")]
    [Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program : UFuncWithForm<MainForm1>
    {
        /// <summary>
        /// The instance is created by the property initializer when the type is first used, and the
        /// property has no setter, so it is never replaced.
        /// </summary>
        [Singleton]
        public static Program StaticInstance { get; } = new Program();
    }
}
