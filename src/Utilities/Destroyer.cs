/*
 * The builder constructors make the builder from the part or feature and hand it back through out,
 * so the caller uses it inside the block while this object destroys it. Dispose destroys the
 * builder first, then deletes the tagged objects in array order.
 */
using System;
using NXOpen;
using NXOpen.Assemblies;
using NXOpen.Features;
using TalvaZa.Extensions;

namespace TalvaZa.Utilities
{
    /// <summary>
    /// Destroys the builder, or deletes the objects, that a using block made, when it is disposed.
    /// </summary>
    public class Destroyer : IDisposable
    {
        private readonly Builder _builder;
        /// <summary>
        /// Starts empty, so for a builder instance the delete loop in Dispose runs no times.
        /// </summary>
        private readonly TaggedObject[] _taggedObjects = new TaggedObject[0];

        public Destroyer(Builder builder) => _builder = builder;

        public Destroyer(params TaggedObject[] taggedObjects) => _taggedObjects = taggedObjects;

        public Destroyer(Part part, out CopyPasteBuilder builder, Feature[] features) : this(builder = part.Features.CreateCopyPasteBuilder2(features)) { }

        public Destroyer(Chamfer chamfer, out ChamferBuilder builder) : this(builder = chamfer._OwningPart().Features.CreateChamferBuilder(chamfer)) { }

        public Destroyer(Part part, out CreateNewComponentBuilder builder) : this(builder = part.AssemblyManager.CreateNewComponentBuilder()) { }

        public void Dispose()
        {
            // Null for the tagged-object constructor, so only the loop acts then.
            _builder?.Destroy();
            foreach (TaggedObject taggedObject in _taggedObjects)
                taggedObject._Delete();
        }
    }
}
