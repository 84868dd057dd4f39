/*
 * Reads an object's user attributes by title, and finds its owning part, orientation matrix and
 * reference sets; it also deletes a sequence of objects. Each attribute lookup walks
 * GetUserAttributes in order and stops at the first title match, so when several titles match, the
 * earliest one wins. Overloads without a StringComparison use ordinal matching, except
 * _TryGetStringAttribute, which ignores case. _GetAttributeValue is built on
 * _GetAttributeValueOrNull and throws where that method returns null.
 */
using NXOpen;
using NXOpen.Utilities;
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace TalvaZa.Extensions
{
	/// <summary>
	/// Extension methods for the type <see cref="NXOpen.NXObject"/>.
	/// <para/>
	/// Tags: { Extensions, NXObject }
	/// </summary>
	public static class Extensions_NXObject
	{
		public static bool _HasAttribute(this NXOpen.NXObject nxObject, string attributeTitle, StringComparison stringComparison)
		{
			foreach (var userAttribute in nxObject.GetUserAttributes())
				if (userAttribute.Title.Equals(attributeTitle, stringComparison))
					return true;
			return false;
		}

		public static bool _HasAttribute(this NXOpen.NXObject nxObject, string attributeTitle)
			=> nxObject._HasAttribute(attributeTitle, StringComparison.Ordinal);

		public static string _GetAttributeValueOrNull(this NXOpen.NXObject nxObject, string attributeTitle, StringComparison stringComparison)
		{
			foreach (var userAttribute in nxObject.GetUserAttributes())
				if (userAttribute.Title.Equals(attributeTitle, stringComparison))
					return userAttribute.StringValue;
			return null;
		}

		public static string _GetAttributeValueOrNull(this NXOpen.NXObject nxObject, string attributeTitle)
			=> nxObject._GetAttributeValueOrNull(attributeTitle, StringComparison.Ordinal);

		/// <summary>
		/// Throws when no title matches, and also when the first match has a null StringValue,
		/// because both cases reach the null-coalescing throw.
		/// </summary>
		public static string _GetAttributeValue(this NXOpen.NXObject nxObject, string attributeTitle, StringComparison stringComparison)
			=> nxObject._GetAttributeValueOrNull(attributeTitle, stringComparison) ?? throw new ArgumentException("NXObject does not have attribute with title \"" + attributeTitle + "\".", nameof(attributeTitle));

		public static string _GetAttributeValue(this NXOpen.NXObject nxObject, string attributeTitle)
			=> nxObject._GetAttributeValue(attributeTitle, StringComparison.Ordinal);

		public static bool _TryGetStringAttribute(this NXOpen.NXObject nxObject, string attributeTitle, StringComparison stringComparison, out string attributeValue)
		{
			foreach (var userAttribute in nxObject.GetUserAttributes())
			{
				if (!userAttribute.Title.Equals(attributeTitle, stringComparison))
					continue;
				// Only the first title match is checked, so a non-string match throws instead of
				// going on to a later string attribute with the same title.
				if (userAttribute.Type != NXOpen.NXObject.AttributeType.String)
					throw new InvalidOperationException("Found attribute with title \"" + attributeTitle + "\", but it was not a string attribute.");
				attributeValue = userAttribute.StringValue;
				return true;
			}
			// The out value must be assigned on the false path as well, so it is set to null when
			// nothing matches.
			attributeValue = null;
			return false;
		}

		/// <summary>
		/// This default ignores case, while the other single-title overloads compare ordinally with
		/// case.
		/// </summary>
		public static bool _TryGetStringAttribute(this NXOpen.NXObject nxObject, string attributeTitle, out string attributeValue)
			=> nxObject._TryGetStringAttribute(attributeTitle, StringComparison.OrdinalIgnoreCase, out attributeValue);

		public static Part _OwningPart(this NXOpen.NXObject nxObject)
		{
			// Direct cast: a null owner gives null, and an owner that is not a Part throws
			// InvalidCastException.
			return (Part)nxObject.OwningPart;
		}

		public static NXMatrix _AskMatrix(this NXOpen.NXObject nxObject)
		{
			NXOpen.UF.UFSession.GetUFSession().Csys.AskMatrixOfObject(nxObject.Tag, out NXOpen.Tag matrixTag);

			// A null tag means the object has no matrix, so null is returned instead of passing
			// the tag to NXObjectManager.Get.
			if (matrixTag == NXOpen.Tag.Null)
				return null;
			return (NXMatrix)NXObjectManager.Get(matrixTag);
		}

		public static void _Delete(this System.Collections.Generic.IEnumerable<NXOpen.NXObject> nxObjects)
		{
			// ToList performs every cast before any Delete runs, so a failing cast throws before
			// anything is deleted.
			nxObjects.Select(nxObject => (Snap.NX.NXObject)nxObject).ToList().ForEach(nxObject => nxObject.Delete());
		}

		public static ReferenceSet[] _AskReferenceSetMembership(this NXOpen.NXObject nxObject)
		{
			NXOpen.UF.UFSession.GetUFSession().Assem.AskRefSets(nxObject.Tag, out int numSets, out NXOpen.Tag[] sets);

			// The array is sized from the returned count, so it is empty when the object belongs
			// to no reference set.
			var refsets = new ReferenceSet[numSets];
			for (int i = 0; i < numSets; i++)
				refsets[i] = Session.GetSession()._ConvertTag<ReferenceSet>(sets[i]);
			return refsets;
		}
	}
}
