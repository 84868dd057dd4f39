/*
 * Declares the CopyAttributes entry point as a class derived from UFuncWithForm<MainForm>, so the
 * form type is given as the generic argument. It carries a revision log as attributes. One
 * instance is created when the type is initialized, and it is exposed through StaticInstance.
 */
using System;
using TalvaZa.Attributes;
using TalvaZa.Extensions;
using NXOpen;
using Snap;
using NXOpenUI;
namespace TalvaZa.UFuncs.CopyAttributes
{
    [UFunc("CopyAttributes")]
    [RevisionEntry("1.1", "2015", "07", "07")]
    [Revision("1.1.1", "Fixed issue with quantity counting components with long file names.")]
    [Revision("1.1.2", "It now only counts components with 3 digit component names.")]
    [RevisionEntry("1.2", "2016", "05", "20")]
    [Revision("1.2.1", "Made “SHOP”, “SHOP 1 NAME” & “UNITS” as drop down selections.")]
    [RevisionEntry("1.21", "2016", "06", "02")]
    [Revision("1.21.1", "Fixed issue with DETAIL NUMBER Attribute not working.")]
    [RevisionEntry("1.3", "2017", "06", "26")]
    [Revision("1.3.1", "Added revision number to form.")]
    [Revision("1.3.2", "Completely took out WELVANIX_Methods.")]
    [Revision("1.3.3", "Changed IsNameValid method so that it can include different op numbers.")]
    [Revision("1.3.3.1", "Most notably RTS 500 numbers.")]
    [RevisionEntry("1.4", "2017", "08", "22")]
    [Revision("1.4.1", "Signed so that it will run outside of WELVANIX")]
    [RevisionEntry("1.5", "2017", "09", "08")]
    [Revision("1.5.1", "Added validation check")]
    [RevisionEntry("1.6", "2017", "10", "10")]
    [Revision("1.6.1", "Changed how the quantity is handled.")]
    [Revision("1.6.1.1", "Added a check to make sure that a components.OwningComponent.ReferenceSet != “Empty”.")]
    [RevisionEntry("10", "2021", "02", "17")]
    [Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program :
        UFuncWithForm<MainForm>
    {
        /// <summary>
        /// The getter-only property is set once by its initializer, so every read returns the same
        /// Program object.
        /// </summary>
        [Singleton]
        public static Program StaticInstance { get; }
                                               = new Program();
    }
}
