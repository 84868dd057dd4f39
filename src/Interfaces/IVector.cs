namespace TalvaZa.Interfaces
{
    /// <summary>
    /// Represents a vector in 'X' 'Y' 'Z'
    /// </summary>
    public interface IVector : ICoordinates, IBaseMirrorable<IVector>
    {
        IVector Unitize();
        /// <summary>
        /// Exposes the underlying SNAP vector for calls that need the library type.
        /// </summary>
        Snap.Vector _Vector { get; }
    }
}
