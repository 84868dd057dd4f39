/*
 * Each Select call locks host access, opens the host's selection dialog with Initialize as its
 * setup callback, and always unlocks afterwards. Initialize narrows the dialog to the masks'
 * types, if any, and registers Filter, which the dialog asks about each candidate; Filter accepts
 * only objects that are T and pass the predicate. The chosen tags are turned back into objects and
 * unhighlighted unless asked to keep them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpen.UF;
using NXOpen.Utilities;

namespace TalvaZa
{
    /// <summary>
    /// A selection dialog for objects of type <typeparamref name="T"/> of the masks' types that
    /// offers only the objects the predicate accepts (all of them for a null predicate). The scope
    /// is any of the ufuncs' Scope enums, which are numbered as the host's selection scopes.
    /// </summary>
    public class SpecialSelection<T> where T : DisplayableObject
    {
        private readonly Predicate<T> _predicate;
        private readonly int _scope;
        private readonly bool _keepHighlighted;
        private readonly string _prompt;
        private readonly UFUi.Mask[] _masks;

        public SpecialSelection(Predicate<T> predicate, Enum scope, string prompt, UFUi.Mask[] masks)
            : this(predicate, scope, false, prompt, masks)
        {
        }

        public SpecialSelection(Predicate<T> predicate, Enum scope, bool keepHighlighted, string prompt, UFUi.Mask[] masks)
        {
            _predicate = predicate;
            // Convert.ToInt32 takes the enum's numeric value, which is why any enum with matching
            // numbers can be passed.
            _scope = Convert.ToInt32(scope);
            _keepHighlighted = keepHighlighted;
            _prompt = prompt;
            // A null mask array becomes empty, so Initialize skips setting a mask and the dialog
            // keeps its own.
            _masks = masks ?? new UFUi.Mask[0];
        }

        /// <summary>
        /// Cancelling gives an empty list.
        /// </summary>
        public List<T> SelectMultiple()
        {
            Tag[] selected;
            try
            {
                Globals.TheUFSession.Ui.LockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);
                Globals.TheUFSession.Ui.SelectWithClassDialog(_prompt, _prompt, _scope, Initialize, IntPtr.Zero, out _, out _, out selected);
            }
            finally
            {
                // Unlocking in finally gives access back even when the dialog call throws.
                Globals.TheUFSession.Ui.UnlockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);
            }
            // A null result counts as nothing chosen, giving the empty list.
            var objects = (selected ?? new Tag[0]).Select(tag => (T)NXObjectManager.Get(tag)).ToList();
            // Selected objects stay highlighted from the dialog unless unhighlighted here.
            if (!_keepHighlighted)
                objects.ForEach(nxObject => nxObject.Unhighlight());
            return objects;
        }

        /// <summary>
        /// Cancelling gives null.
        /// </summary>
        public T SelectSingle()
        {
            Tag selected;
            try
            {
                Globals.TheUFSession.Ui.LockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);
                Globals.TheUFSession.Ui.SelectWithSingleDialog(_prompt, _prompt, _scope, Initialize, IntPtr.Zero, out _, out selected, null, out _);
            }
            finally
            {
                Globals.TheUFSession.Ui.UnlockUgAccess(UFConstants.UF_UI_FROM_CUSTOM);
            }
            // The dialog gives Tag.Null when nothing was chosen, which maps to null.
            var nxObject = selected == Tag.Null ? null : (T)NXObjectManager.Get(selected);
            if (!_keepHighlighted) nxObject?.Unhighlight();
            return nxObject;
        }

        /// <summary>
        /// Runs when the dialog opens; the mask is set first, then Filter is attached with the same
        /// user data.
        /// </summary>
        private int Initialize(IntPtr select, IntPtr userData)
        {
            if (_masks.Length > 0)
                Globals.TheUFSession.Ui.SetSelMask(select, UFUi.SelMaskAction.SelMaskClearAndEnableSpecific, _masks.Length, _masks);
            Globals.TheUFSession.Ui.SetSelProcs(select, Filter, null, userData);
            return UFConstants.UF_UI_SEL_SUCCESS;
        }

        /// <summary>
        /// Looks the tag up as an object; a non-T object or one the predicate refuses is rejected
        /// and cannot be picked.
        /// </summary>
        private int Filter(Tag nxObject, int[] type, IntPtr userData, IntPtr select) =>
            NXObjectManager.Get(nxObject) is T candidate && (_predicate == null || _predicate(candidate))
                ? UFConstants.UF_UI_SEL_ACCEPT
                : UFConstants.UF_UI_SEL_REJECT;
    }
}
