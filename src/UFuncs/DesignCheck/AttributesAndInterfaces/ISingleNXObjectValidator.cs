/*
 * Validator that collects objects of type T from a part and validates single objects, returning a
 * Result plus messages.
 */
using System;
using System.Collections.Generic;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces
{
    public interface ISingleNXObjectValidator<T> : IValidator, IBaseValidator where T : NXObject
    {
        IEnumerable<T> AskNXObjects(Part part);

        Tuple<Result, IEnumerable<string>> ValidateNXObject(T nxobject);
    }
}
