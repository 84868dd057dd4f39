/*
 * View contract that raises selection events and toggle-change events for creating or deleting
 * burnouts, with setters that return a bool.
 */
using System;

namespace TalvaZa.UFuncs.CreateBurnout
{
    public interface ICreateBurnoutView
    {
        event EventHandler OnSelect;

        event EventHandler OnSelectAll;

        bool EnableSelection { get; set; }

        event EventHandler<bool> OnCreateBurnoutChanged;

        event EventHandler<bool> OnDeleteBurnoutChanged;

        bool SetCreateBurnouts(bool value);

        bool SetDeleteBurnouts(bool value);
    }
}
