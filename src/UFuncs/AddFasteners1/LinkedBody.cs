using NXOpen.Features;
using Snap;

namespace TalvaZa.UFuncs.AddFasteners1
{
    /// <summary>
    /// Pairs a wave-linked extract face with the position of the face it was taken from. Being a
    /// struct, a default value has a null face, so ToString would throw.
    /// </summary>
    public struct LinkedBody
    {
        /// <summary>
        /// Face created during nx Wave Link
        /// </summary>
        public ExtractFace NxExtractFace { get; private set; }

        /// <summary>
        /// Position of the original Face
        /// </summary>
        public Position ExtractPosition { get; private set; }

        /// <summary>
        /// Create a LinkedBody
        /// </summary>
        /// <param name="extract">Face created during nx Wave Link</param>
        /// <param name="position">Position of the original Face</param>
        public LinkedBody(ExtractFace extract, Position position) : this()
        {
            NxExtractFace = extract;
            ExtractPosition = position;
        }

        /// <summary>
        /// String representation
        /// </summary>
        public override string ToString()
        {
            // Uses the journal identifier so entries stay distinguishable when faces share a
            // display name.
            return NxExtractFace.JournalIdentifier + " " + ExtractPosition;
        }
    }
}
