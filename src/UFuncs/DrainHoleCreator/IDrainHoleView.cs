/*
 * View contract that raises events for the main button, the midpoint, corner and subtract toggles,
 * units, diameter and the start and end limits, each carrying its new value.
 */
using System;

namespace TalvaZa.UFuncs.DrainHoleCreator
{
    public interface IDrainHoleView
    {
        event EventHandler MainButtonClicked;

        event EventHandler<bool> MidpointsCheckChanged;

        event EventHandler<bool> CornersCheckChanged;

        event EventHandler<bool> SubtractCheckChanged;

        event EventHandler<Units> UnitsChanged;

        event EventHandler<double> DiameterChanged;

        event EventHandler<double> StartLimitChanged;

        event EventHandler<double> EndLimitChanged;
    }
}
