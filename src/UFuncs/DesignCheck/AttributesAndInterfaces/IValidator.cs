/*
 * Validates a whole part and yields any number of design-check results.
 */
using System.Collections.Generic;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public interface IValidator : IBaseValidator
    {
        IEnumerable<DesignCheckResult> Validate(Part part);
    }
}
