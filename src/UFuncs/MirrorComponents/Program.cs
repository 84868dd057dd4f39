/*
 * Declares the entry class for the mirror-components user function. It derives from a generic
 * form-hosting base typed on MainForm1 and carries a UFunc attribute and a series of revision
 * attributes.
 */
using NXOpen;

using NXOpen.Assemblies;

using NXOpen.Features;

using NXOpen.UF;

using NXOpenUI;

using System;






using System.Windows.Forms;

using TalvaZa;

using TalvaZa.Utilities;

using TalvaZa.Extensions;

using TalvaZa.Attributes;



namespace TalvaZa.UFuncs.MirrorComponents

{
    /// <summary>
    /// nameof yields the text MirrorComponents from the last segment of the enclosing namespace, so
    /// renaming that namespace changes the string passed here.
    /// </summary>
    [UFunc(nameof(MirrorComponents))]

    [RevisionEntry("1.0", "2017", "06", "12")]

    [Revision("1.0.1", "Revision Log Created for NX 9")]

    [RevisionEntry("1.1", "2017", "06", "12")]

    [Revision("1.1.1", "Approximately line 1031")]

    [Revision("1.1.2", "Replaced “SSHException” with just a general “Exception”")]

    [Revision("1.1.3", "So if an error occurs when dealing with datum planes, it will be caught, printed to the InfoWindow and move on.")]

    [RevisionEntry("2.00", "2017", "06", "12")]

    [Revision("2.00.1", "Moved to NX11")]

    [RevisionEntry("2.01", "2017", "08", "22")]

    [Revision("2.01.1", "Signed so it will run outside of WELVANIX")]

    [RevisionEntry("2.02", "2017", "09", "08")]

    [Revision("2.02.1", "Added validation check")]

    [RevisionEntry("3.0", "2020", "08", "24")]

    [Revision("3.1", "Temp")]

    public class Program : UFuncWithForm<MainForm1>

    {

        /// <summary>
        /// Created once when the type is first used and read-only afterward; the public constructor
        /// still allows other instances to be made.
        /// </summary>
        [Singleton]

        public static Program StaticInstance { get; } = new Program();



        public Program()

        {

        }

    }

}
