/*
 * Resets the reference sets of the layout components in the displayed strip assembly, and the
 * file-name suffix of the strip decides how each set is chosen. The single static entry method
 * first sets an undo mark and checks that the displayed part is a strip. It then walks the part's
 * child components. For an "010-strip" it takes components named LAYOUT-n and looks for a set
 * named OP-n0-BODY. For a "900-strip" it takes components ending in one of three layout suffixes
 * and picks a slugless or body set, either by operation number or by generic name. Each match is
 * applied through the UF assembly session, and each miss is reported or skipped.
 */
using System;
using System.Linq;
using Snap;
using NXOpen;
using UFunc = TalvaZa.UFuncs.UFunc;
using Globals = TalvaZa.Globals;
using System.Text.RegularExpressions;
using TalvaZa.Extensions;

namespace TalvaZa.UFuncs.StripRefSetter
{
    [Attributes.UFunc("StripRefSetter")]
    [Attributes.RevisionLog("Strip Ref Setter")]
    [Attributes.RevisionEntry("1.0", "2017", "06", "05")]
    [Attributes.Revision("1.0.1", "Revision Log Created for NX 11.")]
    [Attributes.Revision("1.0.2", "Resets the reference sets used by layout files in a strip.")]
    [Attributes.RevisionEntry("10.0", "2021", "02", "15")]
    [Attributes.Revision("10.1", "Revision Log Created for NX 1919.")]
    public class Program : UFunc
    {
        /// <summary>
        /// Name suffixes that select layout components in a 900 strip. Transfer and lifted layouts
        /// prefer a slugless set, while work layouts only ever take a body set.
        /// </summary>
        const string LayoutWork = "LAYOUT-WORK";
        const string LayoutTransfer = "LAYOUT-TRANSFER";
        const string LayoutLifted = "LAYOUT-LIFTED";

        [Attributes.Singleton]
        public static Program StaticInstance { get; } = new Program();
        /// <summary>
        /// Every instance routes its ExecuteUFunc event to the static Execute1, so the singleton
        /// and the marked entry point run the same code.
        /// </summary>
        public Program() : base() { ExecuteUFunc += (sender, args) => Execute1(); }
        [Attributes.UFuncEntry()]
        public static void Execute1()
        {
            Globals.Prompt($"StripRefsetter exectued.");

            try
            {
                // The mark is placed before any reference set is replaced, so all replacements
                // made below fall after it in the undo history.
                Snap.Globals.SetUndoMark(Snap.Globals.MarkVisibility.Visible, nameof(StripRefSetter));
                if (!Globals._DisplayPart._IsStrip())
                    throw new InvalidOperationException("The current displayed part is not a strip.");

                // The leaf name is lowercased before the test, so "010-STRIP" matches as well. A
                // strip whose leaf ends in neither suffix reaches the final throw.
                if (Globals._DisplayPart.Leaf.ToLower().EndsWith("010-strip"))
                {
                    Globals.Prompt("Finding layout files.");

                    // The pattern is anchored and case-sensitive on the raw name, so only
                    // "LAYOUT-" followed by digits alone qualifies. "LAYOUT-3A" and "layout-3" are
                    // left out.
                    var layouts = Globals._DisplayPart._Children().Where(component => Regex.IsMatch(component.Name, @"^LAYOUT-([0-9]{1,})$")).ToArray();
                    for (int index = 0; index < layouts.Length; index++)
                    {
                        var layout = layouts[index];
                        Globals.Prompt($"{index + 1} of {layouts.Length}. {layout.DisplayName} Finding reference set.");
                        // The digits are captured and a "0" is appended. For example, LAYOUT-12
                        // yields "12" and then "120", so the set sought is OP-120-BODY.
                        var refSetName = Regex.Match(((NXObject)layout).Name, @"^LAYOUT-([0-9]{1,})$").Groups[1].Value + "0";
                        var refSetRegex = new Regex($@"^OP-{refSetName}-BODY$");
                        // Candidate set names are uppercased before matching, so a set stored as
                        // "op-120-body" is still found.
                        var asm = layout._Prototype()
                            .GetAllReferenceSets()
                            .Select(set => ((NXObject)set).Name)
                            .FirstOrDefault(s => refSetRegex.IsMatch(s.ToUpper()));

                        if (asm == null)
                        {
                            InfoWindow.WriteLine($"Couldn't find a reference set for {layout.DisplayName}.");
                            continue;
                        }

                        Globals.Prompt($"{index + 1} of {layouts.Length}. {layout.DisplayName} setting reference set to {asm}.");
                        InfoWindow.WriteLine($"Set component \"{((NXObject)layout).Name}\" to the reference set \"{asm}\".");
                        // The tag array holds only this component's tag, so each call changes
                        // exactly one component.
                        Globals.TheUFSession.Assem.ReplaceRefset(1, new Tag[] { ((NXObject)layout).Tag }, asm);
                    }
                }
                else if (Globals._DisplayPart.Leaf.ToLower().EndsWith("900-strip"))
                {
                    Globals.Prompt("Finding layout files.");

                    // Only components whose prototype is a Part are kept, which the later cast to
                    // Part in the generic branch relies on.
                    var layouts = Globals._DisplayPart._Children()
                        .Where(component => component.Prototype is Part)
                        .Where(component => component.Name.EndsWith(LayoutWork) || component.Name.EndsWith(LayoutTransfer) || component.Name.EndsWith(LayoutLifted)).ToArray();

                    // If every layout's display name ends in "020-layout", ignoring case,
                    // operation-numbered sets are used; otherwise the generic names are used. All
                    // returns true on an empty array, so with no layouts this branch runs and does
                    // nothing.
                    if (layouts.All(component => component.DisplayName.ToLower().EndsWith("020-layout")))
                    {
                        // Captures three leading digits before a dash; for example,
                        // "040-LAYOUT-WORK" gives "040". A name without that prefix gives an empty
                        // number, so the expected set becomes "OP--NO-SLUGS".
                        var regex = new Regex("^([0-9]{3})-");
                        for (int index = 0; index < layouts.Length; index++)
                        {
                            var layout = layouts[index];
                            var opNumber = regex.Match(((NXObject)layout).Name).Groups[1].Value;

                            if (((NXObject)layout).Name.EndsWith(LayoutTransfer) || ((NXObject)layout).Name.EndsWith(LayoutLifted))
                            {
                                string expectedReferenceSetName = $"OP-{opNumber}-NO-SLUGS";
                                var asm = layout._Prototype()
                                    .GetAllReferenceSets()
                                    .Select(set => ((NXObject)set).Name)
                                    .FirstOrDefault(refsetName => expectedReferenceSetName.ToUpper() == refsetName);

                                // A transfer or lifted layout without a slugless set falls back to
                                // the numbered body set.
                                if (asm == null)
                                {
                                    expectedReferenceSetName = $"OP-{opNumber}-BODY";
                                    asm = layout._Prototype()
                                        .GetAllReferenceSets()
                                        .Select(set => ((NXObject)set).Name)
                                        .FirstOrDefault(refsetName => expectedReferenceSetName.ToUpper() == refsetName);

                                    // In this branch a component with neither set is skipped
                                    // without any message in the info window.
                                    if (asm == null)
                                        continue;
                                }

                                Globals.Prompt($"{index + 1} of {layouts.Length}. {layout.DisplayName} setting reference set to {asm}.");
                                InfoWindow.WriteLine($"Set component \"{((NXObject)layout).Name}\" to the reference set \"{asm}\".");
                                Globals.TheUFSession.Assem.ReplaceRefset(1, new Tag[] { ((NXObject)layout).Tag }, asm);
                            }
                            else if (((NXObject)layout).Name.EndsWith(LayoutWork))
                            {
                                // Work layouts never try the slugless set.
                                string expectedReferenceSetName = $"OP-{opNumber}-BODY";
                                var asm = layout._Prototype()
                                    .GetAllReferenceSets()
                                    .Select(set => ((NXObject)set).Name)
                                    .FirstOrDefault(refsetName => expectedReferenceSetName.ToUpper() == refsetName);

                                if (asm == null)
                                    continue;

                                Globals.Prompt($"{index + 1} of {layouts.Length}. {layout.DisplayName} setting reference set to {asm}.");
                                InfoWindow.WriteLine($"Set component \"{((NXObject)layout).Name}\" to the reference set \"{asm}\".");
                                Globals.TheUFSession.Assem.ReplaceRefset(1, new Tag[] { ((NXObject)layout).Tag }, asm);
                            }
                        }
                    }
                    else
                    {
                        // Generic branch: the sets are looked up by fixed names that do not depend
                        // on any operation number.
                        for (int index = 0; index < layouts.Length; index++)
                        {
                            var layout = layouts[index];
                            var part = (Part)layout.Prototype;
                            string asm = null;

                            // A transfer or lifted layout takes BODY-NO-SLUGS when it exists.
                            // Every other case, including transfer or lifted layouts without that
                            // set, tries BODY.
                            if ((((NXObject)layout).Name.EndsWith(LayoutTransfer) || ((NXObject)layout).Name.EndsWith(LayoutLifted)) && part._HasReferenceSet("BODY-NO-SLUGS"))
                                asm = "BODY-NO-SLUGS";
                            else if (part._HasReferenceSet("BODY"))
                                asm = "BODY";

                            // Neither set exists, so the miss is reported and the component is
                            // left unchanged.
                            if (asm == null)
                            {
                                InfoWindow.WriteLine($"Could not find a reference set for component \"{((NXObject)layout).Name}\".");
                                continue;
                            }

                            Globals.Prompt($"{index + 1} of {layouts.Length}. {layout.DisplayName} setting reference set to {asm}.");
                            InfoWindow.WriteLine($"Set component \"{((NXObject)layout).Name}\" to the reference set \"{asm}\".");
                            Globals.TheUFSession.Assem.ReplaceRefset(1, new Tag[] { ((NXObject)layout).Tag }, asm);
                        }
                    }
                }
                else
                    throw new InvalidOperationException("You display part and work part must be a strip in order to run StripRefSetter.");
            }
            finally
            {
                // Runs in the finally block, so this prompt also appears when one of the strip
                // checks throws.
                Globals.Prompt($"StripRefsetter completed.");
            }
        }

    }

}
