/*
 * Pairs an NX extract-face feature with a Snap Position, and prints them as the feature's journal
 * identifier, a space, then the position.
 */
using NXOpen;
using NXOpen.Features;

using Snap;

namespace TalvaZa.UFuncs.AddFasteners
{
	public struct LinkedBody
	{
		public ExtractFace NxExtractFace { get; private set; }
		public Position ExtractPosition { get; private set;	}

		/// <summary>
		/// Chaining to this() lets the struct's auto-properties be assigned in the constructor.
		/// </summary>
		public LinkedBody(ExtractFace extract, Position position) : this()
		{
			NxExtractFace = extract;
			ExtractPosition = position;
		}

		public override string ToString()
		{
			return NxExtractFace.JournalIdentifier + " " + ExtractPosition;
		}
	}
}
