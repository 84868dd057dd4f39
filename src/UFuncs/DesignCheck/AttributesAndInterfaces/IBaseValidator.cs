namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    /// <summary>
    /// Marks a design check: its attributes gate and describe it, and an <see cref="IValidator"/>
    /// also checks the part itself.
    /// </summary>
    public interface IBaseValidator
    {
    }
}
