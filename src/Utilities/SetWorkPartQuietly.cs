using System;
using NXOpen;
using NXOpen.UF;
namespace TalvaZa.Utilities
{
  /// <summary>
  /// A class that sets the work part to the provided part for the life of the object. 
  /// Should be declared in a using statement.
  /// </summary>
  public struct SetWorkPartQuietly : IDisposable
  {
    /// <summary>
    /// The handle to the saved context is filled in by the set call and must be handed back
    /// unchanged to restore it.
    /// </summary>
    private IntPtr _partIntPtr;

    /// <summary>
    /// Sets the work part to the given part for the life of this object. 
    /// </summary>
    /// <param name="nxPart">The part to set as the work part.</param>
    public SetWorkPartQuietly(Part nxPart)
    {
      _partIntPtr = IntPtr.Zero;
      UFSession.GetUFSession().Assem.SetWorkPartContextQuietly(nxPart.Tag, out _partIntPtr);

    }
    /// <summary>
    /// Reverts the work part to what it was when this object was created.
    /// </summary>
    public void Dispose()
    {
      // Restore takes the same saved context, so this must be called once for each construction.
      UFSession.GetUFSession().Assem.RestoreWorkPartContextQuietly(ref _partIntPtr);
    }
  }
}
