using System.Linq;
using System.Windows.Forms;
using NXOpen;
using NXOpen.Features;
using Snap;
using TalvaZa.UFuncs.DrainHoleCreator;
using Xunit;
using Orientation = Snap.Orientation;
using Part = NXOpen.Part;
using DrainHoleCreator = TalvaZa.UFuncs.DrainHoleCreator.Program;

namespace TalvaZa.Tests
{
    /// <summary>DrainHoleCreator: one hole for each face picked on a 200 x 100 x 50 mm block, at the corner or edge midpoint nearest the pick.</summary>
    public class DrainHoleCreatorTests : Drives
    {
        /// <summary>
        /// Starts the command, lets the form change as given, picks the top of the block (on layer 10)
        /// near the corner (200, 100) and then cancels; then saves, closes and reopens the part.
        /// </summary>
        private Part DrainHole(System.Action<Form> change)
        {
            Part part = NewPart(@"G:\ATS\drain.prt");
            Body block = Create.Block(part, Position.Origin, Orientation.Identity, 200, 100, 50).GetBodies()[0];
            block.Layer = 10;
            Face top = block.GetFaces()[5];

            Run(DrainHoleCreator.StaticInstance);
            Form form = Application.OpenForms.OfType<MainForm1>().Single();
            change(form);
            NXOpen.Answers.Give((top, new Position(195, 95, 50)), Snap.UI.Response.Cancel);
            Named<Button>(form, "btnSelectFace").PerformClick();
            form.Close();
            return SaveAndReopen(part);
        }

        /// <summary>How far the extrusion reaches down and up.</summary>
        private static double[] Reach(Part part)
        {
            Snap.Geom.Box3d box = Snap.NX.Body.Wrap(part.Features.OfType<Extrude>().Single().GetBodies()[0].Tag).Box;
            return new[] { System.Math.Round(box.MinZ, 6), System.Math.Round(box.MaxZ, 6) };
        }

        [Fact]
        public void SelectFace_CutsAHoleOfTheDefaultTwoInchesAtTheNearestCorner()
        {
            Part part = DrainHole(form => { });

            // The library stays loaded while the form is open.
            Assert.Equal(Session.LibraryUnloadOption.AtTermination, DrainHoleCreator.StaticInstance.UnloadOption);
            Arc circle = part.Curves.ToArray().OfType<Arc>().Single();
            Assert.Equal(("DRAIN_HOLE_CURVE", 8, 10, 25.4), (circle.Name, circle.Layer, circle.Color, circle.Radius));
            Assert.Equal(new[] { 200.0, 100, 50 }, ((Position)circle.CenterPoint).Array);
            Assert.Equal("DRAIN_HOLE_EXTRUSION", part.Features.OfType<Extrude>().Single().Name);
            Assert.Equal(new[] { -0.8, 56.35 }, Reach(part));
            Assert.Equal("DRAIN_HOLE_SUBTRACTION", part.Features.OfType<BooleanFeature>().Single().Name);
            // The subtraction puts the block it cut on its layer.
            Assert.Equal(1, part.Features.OfType<Block>().Single().GetBodies()[0].Layer);
        }

        [Fact]
        public void FormChanges_ReachTheHole()
        {
            Part part = DrainHole(form =>
            {
                Named<RadioButton>(form, "rdoMetric").Checked = true;
                Named<TextBox>(form, "txtDiameter").Text = "10";
                Named<CheckBox>(form, "chkCorners").Checked = false;
                Named<CheckBox>(form, "chkSubtract").Checked = false;
            });

            Arc circle = part.Curves.ToArray().OfType<Arc>().Single();
            Assert.Equal(5, circle.Radius);
            Assert.Equal(new[] { 200.0, 50, 50 }, ((Position)circle.CenterPoint).Array);
            Assert.Equal(new[] { 48, 50.25 }, Reach(part));
            Assert.Empty(part.Features.OfType<BooleanFeature>());
        }
    }
}
