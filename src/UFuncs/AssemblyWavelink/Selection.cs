using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.UF;

namespace TalvaZa.UFuncs.AssemblyWavelink
{
	/// <summary>
	/// Wrappers around SpecialSelection for picking several objects at once.
	/// </summary>
	public static class Selection
	{
		/// <summary>
		/// Runs a selection dialog for objects of type <typeparamref name="T"/> and gathers multiple objects
		/// </summary>
		/// <typeparam name="T">Type of <see cref="DisplayableObject"/> to select</typeparam>
		/// <param name="predicate"></param>
		/// <param name="scope"></param>
		/// <param name="keepHighlighted"></param>
		/// <param name="prompt"></param>
		/// <param name="masks"></param>
		/// <returns></returns>
		public static List<T> TypeMulti<T>(Predicate<T> predicate = null,
			Scope scope = Scope.UseDefault,
			bool keepHighlighted = false,
			string prompt = "Select",
			params UFUi.Mask[] masks) where T : DisplayableObject =>
			new SpecialSelection<T>(predicate, scope, keepHighlighted, prompt, masks).SelectMultiple();

		public static List<Snap.NX.Component> ComponentMultiSnap(Predicate<Snap.NX.Component> predicate = null,
			Scope scope = Scope.UseDefault,
			bool keepHighlighted = false,
			string prompt = "Select")
		{
			Predicate<NXOpen.Assemblies.Component> nxPredicate = null;
			// A null predicate stays null, so no filter is applied. Otherwise every candidate is
			// wrapped as a Snap component before it is tested.
			if (predicate != null) nxPredicate = x => predicate(Snap.NX.Component.Wrap(x.Tag));
			// The component mask is passed explicitly so that only components can be picked.
			var components = TypeMulti<NXOpen.Assemblies.Component>(nxPredicate, scope, keepHighlighted, prompt, Constants.ComponentMask);
			// Results are wrapped again by tag, so the returned objects are new wrappers.
			return components.Select(c => Snap.NX.Component.Wrap(c.Tag)).ToList();
		}

		/// <summary>
		/// No masks are passed here, unlike ComponentMultiSnap.
		/// </summary>
		public static List<NXOpen.Assemblies.Component> ComponentMultiNXOpen(Predicate<NXOpen.Assemblies.Component> predicate = null,
			Scope scope = Scope.UseDefault,
			bool keepHighlighted = false,
			string prompt = "Select") => TypeMulti(predicate, scope, keepHighlighted, prompt);
	}
}
