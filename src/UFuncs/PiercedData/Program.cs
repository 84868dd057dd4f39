/*
 * Lets the user pick planar slug faces while the display part's name ends in lsp or usp, and
 * places punch, retainer and button library components for each face that is recognised as a slug
 * shape. Main1 checks the name and then loops over face selections. For each face it tries each
 * ISlugFinder in turn until one returns a SlugPW holding origin, orientation and P/W sizes.
 * AddPunch, AddRetainer and AddButton place components from that data, and
 * ConstrainPunchButtonRetainer constrains punch and retainer. Each component is then made unique
 * with the next detail number and saved, and Execute1 wraps the whole run so exceptions are
 * printed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TalvaZa.Attributes;
using TalvaZa.Extensions;
using TalvaZa.UFuncs.AddPierceComponents;
using TalvaZa.UFuncs.PiercedData.Slugs;
using TalvaZa.Utilities;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Positioning;
using Snap;
using Part = NXOpen.Part;
using Vector = Snap.Vector;

namespace TalvaZa.UFuncs.PiercedData
{
    [UFunc("PiercedData")]

    #region Revision Log

    [RevisionEntry("1.0",
        YEAR = "2017",
        MONTH = "10",
        DAY = "26")]
    [Revision("1.0.1",
        CHANGE = "Created for NX.")]

    [RevisionEntry("1.1",
        YEAR = "2017",
        MONTH = "11",
        DAY = "10")]
    [Revision("1.1.1",
        CHANGE = "Flipped the direction the Y axis of the datum csys was placed on half oblong slugs.")]
    [Revision("1.1.1.1",
        CHANGE = "Originally the Y axis of the datum csys was pointing toward the rounded edge of the slug.")]
    [Revision("1.1.1.2",
        CHANGE = "It now points in the opposite direction with. This also means the X axis is pointing in the opposite direction that it originally was.")]
    [Revision("1.1.1.3",
        CHANGE = "The Z axis direction remains the same.")]
    [Revision("1.1.2",
        CHANGE = "Deletes a csys on a slug if the slug had already been selected once before for pierce data.")]

    [RevisionEntry("1.2",
        YEAR = "2017",
        MONTH = "11",
        DAY = "28")]
    [Revision("1.2.1",
        CHANGE = "Fixed issue where two faces would be named the same “PIERCED_X”. Now the program just finds the highest number on a face and increments it by one.")]
    [Revision("1.2.2",
        CHANGE = "For the attributes PIERCED_P and PIERCED_W the results our rounded to 4 decimal places before storing it in the attribute.")]

    [RevisionEntry("1.3",
        YEAR = "2018",
        MONTH = "01",
        DAY = "04")]
    [Revision("1.3.1",
        CHANGE = "Edited the way faces and csys are named.")]
    [Revision("1.3.1.1",
        CHANGE = "Now there is an attribute that is placed on the Display Part that stores an integer.")]
    [Revision("1.3.1.2",
        CHANGE = "When a new face is selected to get a csys and a name, the program reads the integer increases it by one and uses that number as the “PIERCED_Name” and then saves the attribute with the new number.")]
    [Revision("1.3.2",
        CHANGE = "Added an undo mark.")]
    [Revision("1.3.3",
        CHANGE = "Made it so that if the bottom face of a slug is selected, (aka it’s Normal is (0, 0,-1)) then the face will be ignored.")]
    [Revision("1.3.4",
        CHANGE = "Edited the selection a little bit. Now if you select cancel, hit escape, or the exit button on the selection window. The program will do nothing even if the user had selected some faces.")]

    [RevisionEntry("1.4",
        YEAR = "2018",
        MONTH = "04",
        DAY = "26")]
    [Revision("1.4.1",
        CHANGE = "Signed code so it can run at other BRARIMEX shops.")]

    [RevisionEntry("2.0",
        YEAR = "2019",
        MONTH = "07",
        DAY = "26")]
    [Revision("2.0.1",
        CHANGE = "Created new form.")]
    [Revision("2.0.1.1",
        CHANGE = "Cannot use form if the current display part is not the work part.")]
    [Revision("2.0.1.2",
        CHANGE = "Form should launch with no error if fired when there is no display part loaded.")]
    [Revision("2.0.1.3",
        CHANGE = "Form should launch with no error if fired when the current displayed part is not in a job folder.")]
    [Revision("2.0.1.4",
        CHANGE = "Detail numeric up downs can go from 000 all the way up to 999.")]
    [Revision("2.0.1.5",
        CHANGE = "Added a work part change handler to enable and disable the form based on the present Display Part.")]
    [Revision("2.0.1.6",
        CHANGE = "When checking and un-checking the same assembly check box, the numeric text boxes will automatically set themselves to the next detail number according to their respective assemblies.")]
    [Revision("2.0.2",
        CHANGE = "Completely redesigned back end of code.")]
    [Revision("2.0.2.1",
        CHANGE = "If same assembly is not checked and if the lsp is loaded and the corresponding usp is not loaded, and vice versa, the program will automatically load it.")]

    [RevisionEntry("10",
        YEAR = "2021",
        MONTH = "02",
        DAY = "17")]
    [Revision("10.1",
        CHANGE = "Revision Log Created for NX 1919.")]

    #endregion
    public class Program : UFuncWithForm<MainForm>
    {
        // The single shared Program, created once by the static property initializer when the
        // class is first used.
        [Singleton]
        public static Program StaticInstance { get; } = new Program();

        // Entry point that runs Main1 and catches every exception, so a failure is printed through
        // _PrintException instead of escaping to the caller.
        public static void Execute1()
        {
            try
            {
                Main1();
            }
            catch (Exception exception)
            {
                exception._PrintException();
            }
        }

        // Library part files chosen by unit: AddButton picks between this pair, and the punch and
        // retainer pairs below serve AddPunch and AddRetainer the same way.
        public static string SmartButtonMetric => @"G:\0Library\Button\Smart Button Metric.prt";
        public static string SmartButtonEnglish => @"G:\0Library\Button\Smart Button English.prt";

        public static string SmartPunchMetric => @"G:\0Library\PunchPilot\Metric\Smart Punch Metric.prt";
        public static string SmartPunchEnglish => @"G:\0Library\PunchPilot\English\Smart Punch English.prt";

        public static string SmartBallLockRetainerMetric =>
            @"G:\0Library\Retainers\Metric\Smart Ball Lock Retainer Metric.prt";

        public static string SmartBallLockRetainerEnglish =>
            @"G:\0Library\Retainers\English\Smart Ball Lock Retainer English.prt";

        // Chooses the English or Metric punch file from unit and adds it to the part's component
        // assembly at the slug's origin and orientation. Any unit other than Inches or Millimeters
        // throws ArgumentOutOfRangeException before a file is loaded.
        public static Component AddPunch(Part part, SlugPW slug, Constants.UnitEnum unit)
        {
            string path;
            switch (unit)
            {
                case Constants.UnitEnum.Inches:
                    path = SmartPunchEnglish;
                    break;
                case Constants.UnitEnum.Millimeters:
                    path = SmartPunchMetric;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
            var component = part.ComponentAssembly.AddComponent(path, "BODY", "PUNCH", slug.Origin, slug.Orientation, 1, out var loadStatus);
            // The load status is disposed as the block exits, after the component has already been
            // taken as the return value; its contents are not read here.
            using (loadStatus)
            {
                return component;
            }
        }

        // Same flow as AddPunch, using the ball lock retainer files and the string RETAINER.
        public static Component AddRetainer(Part part, SlugPW slug, Constants.UnitEnum unit)
        {
            string path;
            switch (unit)
            {
                case Constants.UnitEnum.Inches:
                    path = SmartBallLockRetainerEnglish;
                    break;
                case Constants.UnitEnum.Millimeters:
                    path = SmartBallLockRetainerMetric;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
            var component = part.ComponentAssembly.AddComponent(path, "BODY", "RETAINER", slug.Origin, slug.Orientation, 1, out var loadStatus);
            using (loadStatus)
            {
                return component;
            }
        }

        public static Component AddButton(Part part, SlugPW slug, Constants.UnitEnum unit)
        {
            string path;
            switch (unit)
            {
                case Constants.UnitEnum.Inches:
                    path = SmartButtonEnglish;
                    break;
                case Constants.UnitEnum.Millimeters:
                    path = SmartButtonMetric;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(unit));
            }
            var origin = slug.Origin;
            // If the part has an expression named E, the button is shifted along the slug's Z axis
            // by its value. The axis is unitized first, so the shift equals the value exactly:
            // origin (10, 20, 0), Z axis (0, 0, 2) and E = 25 give (10, 20, 25). Without the
            // expression, the button sits at the slug origin.
            var expression = part._FindExpressionOrNull("E");
            if (expression != null)
                origin = slug.Origin + expression.Value * slug.Orientation.AxisZ.Unitize();
            var component = part.ComponentAssembly.AddComponent(path, "BODY", "BUTTON", origin, slug.Orientation, 1,
                out var loadStatus);
            using (loadStatus)
            {
                return component;
            }
        }


        public static void Main1()
        {
            // Finders are tried in this order and the first non-null result wins, so a face that
            // two finders could accept is measured by the earlier one.
            var slugFinders = new ISlugFinder[]
            {
                new CircleSlug(), new HalfOblongSlug(), new RoundedRectangleSlug(),
                new RectangleSlug(), new OblongSlug(),
            };
            // The leaf name must be digits, a dash, digits, a dash, then lowercase lsp or usp,
            // optionally followed by digits. The match is anchored at both ends, so 1234-10-usp2
            // matches while 1234-10-USP and 1234-10-usp-2 do not.
            const string pattern = @"^(?<customerNum>\d+)-(?<opNum>\d+)-(?<subPlate>lsp|usp)(?<extraOpNum>\d+)?$";
            var match = Regex.Match(Globals._DisplayPart.Leaf, pattern);
            if (!match.Success)
            {
                InfoWindow.WriteLine("Display part must be a USP or LSP.");
                return;
            }
            // Prompts until the selection returns null. A rejected face only prints a message
            // before the next prompt, and each accepted face gets its own components and printout.
            while (true)
            {
                var face = Ui.Selection.SelectPlanarFace();
                if (face == null) return;
                // Faces bounded by anything other than straight or circular edges are rejected
                // here, so the finders only see line and arc boundaries.
                if (!face.GetEdges().All(edge => edge.SolidEdgeType == Edge.EdgeType.Linear || edge.SolidEdgeType == Edge.EdgeType.Circular))
                {
                    InfoWindow.WriteLine("Slug must contain only lines and arcs.");
                    continue;
                }
                SlugPW slug = null;
                foreach (var slugFinder in slugFinders)
                {
                    slug = slugFinder.CreateSlugInfo(face);
                    if (slug == null)
                    {
                        continue;
                    }
                    break;
                }
                if (slug == null)
                {
                    InfoWindow.WriteLine("Selected face was not a valid slug.");
                }
                else
                {
                    // Components go into the part that owns the selected face, which need not be
                    // the display part; detail numbers below are still read from the display part.
                    var part = (Part) face.OwningPart;
                    // The unit is fixed to Millimeters, so this loop only ever loads the metric
                    // library files.
                    var punchComponent = AddPunch(part, slug, Constants.UnitEnum.Millimeters);
                    var retainerComponent = AddRetainer(part, slug, Constants.UnitEnum.Millimeters);
                    var buttonComponent = AddButton(part, slug, Constants.UnitEnum.Millimeters);
                    // ConstrainPunchButtonRetainer is a lazy iterator. ToArray runs it to the end,
                    // so every constraint is created and its reference set scope is disposed
                    // before the components are made unique.
                    var constraints = ConstrainPunchButtonRetainer(punchComponent, retainerComponent, buttonComponent)
                        .ToArray();
                    // The next detail number is requested again for button, then retainer, then
                    // punch, each time after the previous copy is saved, rather than one number
                    // being reused.
                    var detailNum = Detail.GetNextDetailNumber(Globals._DisplayPart);
                    var newButtonComponent = buttonComponent._MakeUnique(detailNum);
                    newButtonComponent._Save();

                    detailNum = Detail.GetNextDetailNumber(Globals._DisplayPart);
                    var newRetainerComponent = retainerComponent._MakeUnique(detailNum);
                    newRetainerComponent._Save();

                    detailNum = Detail.GetNextDetailNumber(Globals._DisplayPart);
                    var newPunchComponent = punchComponent._MakeUnique(detailNum);
                    newPunchComponent._Save();

                    // With P = 12.3456 and W = 8, this prints P: 12.35 and W: 8.00 between two
                    // rows of slashes; an R line is added only when the slug is a SlugPWR.
                    InfoWindow.WriteLine("/////////////////////////////////////////");
                    InfoWindow.WriteLine("Slug: " + slug.SlugType.Name);
                    InfoWindow.WriteLine($"P: {slug.P:F2}");
                    InfoWindow.WriteLine($"W: {slug.W:F2}");
                    if (slug is SlugPWR slug1) InfoWindow.WriteLine($"R: {slug1.R:F2}");
                    InfoWindow.WriteLine("/////////////////////////////////////////");
                }
            }
        }

        // Sets the retainer's reference set to MATE and the punch's and button's to ALIGN inside a
        // ReferenceSetReset scope, then yields the punch-to-retainer constraints. As an iterator,
        // this does nothing until enumerated, and the scope is disposed only when enumeration
        // finishes or the enumerator is disposed.
        public static IEnumerable<DisplayedConstraint> ConstrainPunchButtonRetainer(Component punchComponent,
            Component retainerComponent, Component buttonComponent)
        {
            using (new ReferenceSetReset(retainerComponent, punchComponent, buttonComponent))
            {
                retainerComponent._ReferenceSet("MATE");
                punchComponent._ReferenceSet("ALIGN");
                buttonComponent._ReferenceSet("ALIGN");
                var constraints = ConstrainPunchToRetainer(punchComponent, retainerComponent);
                foreach (var constraint in constraints) yield return constraint;
            }
        }

        // Lazily yields four constraints: fixes the punch, then aligns the retainer's XZ datum
        // plane with the punch's YZ plane, touches the ALIGNPUNCH face to PUNCHTOPFACE, and
        // touches the retainer's YZ plane to the punch's XZ plane.
        public static IEnumerable<DisplayedConstraint> ConstrainPunchToRetainer(Component punchComponent,
            Component retainerComponent)
        {
            yield return Constraints.Fix(punchComponent);
            yield return Constraints.Align(retainerComponent._DatumPlaneXZ0(), punchComponent._DatumPlaneYZ0());
            // Single throws InvalidOperationException if either component has no face, or more
            // than one face, with the required name, which stops enumeration before the last
            // constraint is made.
            yield return Constraints.Touch(retainerComponent._Members().OfType<Face>().Single(face => face.Name == "ALIGNPUNCH"),
                punchComponent._Members().OfType<Face>().Single(face => face.Name == "PUNCHTOPFACE"));
            yield return Constraints.Touch(retainerComponent._DatumPlaneYZ0(), punchComponent._DatumPlaneXZ0());
        }
    }

    public partial class Polyline : IEnumerable<Curve>
    {
        /// <summary>
        /// Satisfies non-generic IEnumerable by forwarding to the generic GetEnumerator, so a
        /// Polyline can be enumerated as Curve items.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
