using System;
using NXOpen;

namespace TalvaZa.Utilities
{
  /// <summary>
  /// A class that activates display suppression for the life of this object, then resets display suppression to what it was when this object is disposed. 
  /// Should be used in a using statement.
  /// </summary>
  public class SuppressedDisplayReset : IDisposable
  {
    /// <summary>
    /// Activates display suppression for the life of this object. 
    /// </summary>
    public SuppressedDisplayReset()
    {
      // Here 0 means suppressed and 1 means displayed.
      Globals.TheUFSession.Disp.AskDisplay(out int currentDisplay);
      switch (currentDisplay)
      {
        case 0:
          // Suppression cannot be nested, because Dispose always turns the display back on.
          throw new InvalidOperationException("The display is already suppressed.");
        case 1:
          Globals.TheUFSession.Disp.SetDisplay(0);
          break;
        default:
          // Any other value is raised as an NX error code.
          throw NXException.Create(currentDisplay);
      }
    }
    /// <summary>
    /// Deactivates display suppression and regenerates the display part.
    /// </summary>
    public void Dispose()
    {
      // The display always comes back on, whatever the state before construction, and this needs a
      // display part.
      Globals.TheUFSession.Disp.SetDisplay(1);
      Globals._DisplayPart.Views.Regenerate();
    }
  }
}
