/*
 * Registers the ShowOnly UFunc as a form-based UFunc with MainForm as its form type, so its
 * behaviour comes from UFuncWithForm. The class adds only a shared singleton instance and an empty
 * constructor.
 */
using System;
using System.Dynamic;
using System.Linq.Expressions;
using System.Windows.Forms;

using static TalvaZa.Globals;
using TalvaZa.Extensions;

using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Positioning;
using NXOpen.Utilities;

using String = System.String;
using SelectionType = NXOpen.Selection.SelectionType;
using SelectionScope = NXOpen.Selection.SelectionScopeType;

using Attr = TalvaZa.Attributes;

namespace TalvaZa.UFuncs.ShowOnly
{
    [Attr.UFunc("ShowOnly")]
    [Attr.RevisionLog("Show Only")]
    [Attr.RevisionEntry("1.0", "2018", "06", "20")]
    [Attr.Revision("1.0.1", "Revision Log Created for NX 11.")]
    [Attr.RevisionEntry("1.1", "2019", "03", "11")]
    [Attr.Revision("1.1.1", "Code moved to TalvaZa and updated for new server.")]
    public class Program : UFuncWithForm<MainForm>
    {
        /// <summary>
        /// A single instance is created when the type is initialised and exposed through this
        /// property.
        /// </summary>
        [Attr.Singleton]
        public static Program StaticInstance { get; } = new Program();

        public Program() { }
    }
}
