/*
 * Wraps UFSession.Ui selection calls for a selection handle passed as an IntPtr. The wrappers take
 * counts from array lengths and fill in default mask actions and highlight flags. The handle is
 * passed through unchanged; nothing here checks it.
 */
namespace TalvaZa.Extensions
{
	using NXOpen;
	using NXOpen.UF;
	using System;

	public static class Extensions_IntPtr
	{
		#region Extensions_Ui

		public static void _Ui_SetSelMask(this IntPtr select_, UFUi.SelMaskAction selMaskAction, params UFUi.Mask[] maskTriples)
		{
			// The native call takes the count from Length, so null and empty arrays are both
			// rejected before it runs.
			if (maskTriples == null) throw new ArgumentNullException(nameof(maskTriples));
			if (maskTriples.Length == 0) throw new ArgumentOutOfRangeException(nameof(maskTriples));
			Globals.TheUFSession.Ui.SetSelMask(select_, selMaskAction, maskTriples.Length, maskTriples);
		}
		/// <summary>
		/// When no action is given, SelMaskAllAndDisableSpecific is used with the given masks.
		/// </summary>
		public static void _Ui_SetSelMask(this IntPtr select_, params UFUi.Mask[] maskTriples) => _Ui_SetSelMask(select_, UFUi.SelMaskAction.SelMaskAllAndDisableSpecific, maskTriples);
		/// <summary>
		/// Every other type is cleared, so only components can be selected.
		/// </summary>
		public static void _Ui_SetSelMask_Component(this IntPtr select_) => _Ui_SetSelMask(select_, UFUi.SelMaskAction.SelMaskClearAndEnableSpecific, Constants.Mask_Component);
		public static void _Ui_AddToSelList(this IntPtr select_, bool highlight, params Tag[] objects)
		{
			if (objects == null) throw new ArgumentNullException(nameof(objects));
			if (objects.Length == 0) throw new ArgumentOutOfRangeException(nameof(objects));
			// The highlight flag goes straight to the native call, and the count comes from the
			// array length.
			Globals.TheUFSession.Ui.AddToSelList(select_, objects.Length, objects, highlight);
		}
		/// <summary>
		/// This overload adds the objects without highlighting them.
		/// </summary>
		public static void _Ui_AddToSelList(this IntPtr select_, params Tag[] objects) => _Ui_AddToSelList(select_, false, objects);
		public static bool _Ui_IsObjectInSelList(this IntPtr select_, Tag obj)
		{
			bool isInSelList;
			Globals.TheUFSession.Ui.IsObjectInSelList(select_, obj, out isInSelList);
			return isInSelList;
		}
		/// <summary>
		/// Removes the objects without unhighlighting them, which mirrors the add overload's
		/// default.
		/// </summary>
		public static void _Ui_RemoveFromSelList(this IntPtr select_, params Tag[] objects) => _Ui_RemoveFromSelList(select_, false, objects);
		public static void _Ui_RemoveFromSelList(this IntPtr select_, bool unhighlight, params Tag[] objects)
		{
			if (objects == null) throw new ArgumentNullException(nameof(objects));
			if (objects.Length == 0) throw new ArgumentOutOfRangeException(nameof(objects));
			Globals.TheUFSession.Ui.RemoveFromSelList(select_, objects.Length, objects, unhighlight);
		}
		/// <summary>
		/// Passes the object's Tag, so a null object throws before any native call.
		/// </summary>
		public static bool _Ui_IsObjectInSelList(this IntPtr select_, TaggedObject taggedObject) => _Ui_IsObjectInSelList(select_, taggedObject.Tag);
		public static TalvaZa.Ui.SelectionDescription _Ui_AskSelDescriptor(this IntPtr select_)
		{
			int output;
			Globals.TheUFSession.Ui.AskSelDescriptor(select_, out output);
			// A C# enum cast keeps any int, so a value with no named SelectionDescription member
			// is returned as is.
			return (TalvaZa.Ui.SelectionDescription)output;
		}
		#endregion
	}
}
