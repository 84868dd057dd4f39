using System.IO;
using System.Linq;
using NXOpen;
using TalvaZa.Extensions;

namespace TalvaZa.UFuncs.DrawDieCreator
{
    /// <summary>
    /// Builds a draw die around the solid bodies on <see cref="BodyLayer"/> of the displayed part:
    /// a lower and an upper die, each a new inch part beside the displayed one holding a block on
    /// the bottom or top of the bodies' box, added to the displayed part and linked to the bodies.
    /// </summary>
    public class DrawDieAssembly
    {
        /// <summary>
        /// The layer of the bodies the die is built around.
        /// </summary>
        public const int BodyLayer = 1;

        public void Execute()
        {
            var assembly = Globals._DisplayPart;
            var bodies = assembly.Bodies.ToArray().Where(body => body.IsSolidBody && body.Layer == BodyLayer).ToArray();
            // The bodies' box in inches, each size rounded up to an eighth.
            var box = assembly.AskBoxDimensionsFromBodiesOnLayer(BodyLayer);
            var sizes = box.Item2;
            var stock = new BoundingBox(box.Item1 - new Snap.Vector(sizes[0], sizes[1], sizes[2]) / 2, sizes[0], sizes[1], sizes[2]);
            AddDie(assembly, bodies, stock, Side.Bottom, "LOWER");
            AddDie(assembly, bodies, stock, Side.Top, "UPPER");
        }

        /// <summary>
        /// A new inch part named for the die, holding a block on the box's face on the given side
        /// that grows away from the box as deep as the box is high, in its BODY reference set; it
        /// is added to the assembly as the named component and the bodies are linked into it.
        /// </summary>
        private static void AddDie(Part assembly, Body[] bodies, BoundingBox stock, Side side, string name)
        {
            var face = stock.FaceRectangle(side);
            var diePath = Path.Combine(Path.GetDirectoryName(assembly.FullPath), $"{assembly.Leaf}-{name.ToLower()}.prt");
            var die = Globals.TheUFSession._CreateNewPart(diePath, BasePart.Units.Inches);
            var block = Create.Block(die, face.Origin, face.Orientation, face.X, face.Y, stock.Z);
            die._CreateReferenceSet("BODY").AddObjectsToReferenceSet(block.GetBodies());
            var component = assembly.AddComponent(die, name);
            Globals._DisplayPart = assembly;
            Globals._WorkComponent = component;
            bodies.CreateLinkedBody();
            Globals._WorkComponent = null;
        }
    }
}
