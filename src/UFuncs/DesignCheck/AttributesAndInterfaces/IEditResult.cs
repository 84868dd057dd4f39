/*
 * Transforms a design-check result and returns the edited result.
 */
namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public interface IEditResult
    {
        DesignCheckResult Edit(DesignCheckResult result);
    }
}
