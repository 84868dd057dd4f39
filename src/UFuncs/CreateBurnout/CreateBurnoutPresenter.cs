/*
 * Mediates between the burnout view and model. The constructor subscribes to the view's four
 * events and disables selection. Checkbox changes update two flags that decide whether selection
 * is enabled. Each select runs the model over the picked parts, with create taking precedence over
 * delete. Errors during a selection are printed rather than thrown.
 */
using System;
using TalvaZa.Extensions;

namespace TalvaZa.UFuncs.CreateBurnout
{
    /// <summary>
    /// Keeps at most one of Create and Delete checked, allows selection while one is, and creates
    /// or deletes the burnouts of the parts selected.
    /// </summary>
    public class CreateBurnoutPresenter
    {
        private readonly ICreateBurnoutView _view;
        private readonly CreateBurnoutModel _model;
        /// <summary>
        /// Mirrors of the two checkboxes, kept in step by the change handlers.
        /// </summary>
        private bool _createBurnouts;
        private bool _deleteBurnouts;

        public CreateBurnoutPresenter(ICreateBurnoutView view, CreateBurnoutModel model)
        {
            _view = view;
            _model = model;
            _view.OnSelect += (sender, args) => Select(false);
            _view.OnSelectAll += (sender, args) => Select(true);
            _view.OnCreateBurnoutChanged += CreateBurnoutChanged;
            _view.OnDeleteBurnoutChanged += DeleteBurnoutChanged;
            _view.EnableSelection = false;
        }

        private void CreateBurnoutChanged(object sender, bool value)
        {
            _createBurnouts = value;
            // Unchecking the other box returns false, so its flag clears even when no change event
            // fires because it was already unchecked.
            if (value) _deleteBurnouts = _view.SetDeleteBurnouts(false);
            _view.EnableSelection = _createBurnouts || _deleteBurnouts;
        }

        private void DeleteBurnoutChanged(object sender, bool value)
        {
            _deleteBurnouts = value;
            if (value) _createBurnouts = _view.SetCreateBurnouts(false);
            // Selection stays enabled while either box is checked and is disabled once both are
            // clear.
            _view.EnableSelection = _createBurnouts || _deleteBurnouts;
        }

        private void Select(bool selectAll)
        {
            try
            {
                // SelectParts reads SelectAll, so it must be set first.
                _model.SelectAll = selectAll;
                foreach (var part in _model.SelectParts())
                    if (_createBurnouts)
                        _model.CreateBurnout(part);
                    else if (_deleteBurnouts)
                        _model.DeleteBurnout(part);
            }
            catch (Exception ex)
            {
                ex._PrintException();
            }
        }
    }
}
