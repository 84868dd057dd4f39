/*
 * Reports on each dimension of a part: a retained dimension fails and any other passes, and every
 * message names the view the dimension depends on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using NXOpenUI;
using NXOpen.Annotations;
using Snap;

namespace TalvaZa.UFuncs.DesignCheck.Validators
{
    public class Dimensions: _SingleNXObjectValidator<Dimension>
    {
        public override IEnumerable<Dimension> AskNXObjects(Part part) => part.Dimensions.OfType<Dimension>();

        public override Tuple<Result, System.Collections.Generic.IEnumerable<string>> ValidateNXObject(Dimension dimension)
        {
            int type;
            string subType;
            Globals.TheUFSession.View.AskViewDependentStatus(dimension.Tag, out type, out subType);
            // Removes "@0" from the view name, so "TOP@0" would be reported as "TOP".
            subType = subType.Replace("@0","");
            Result result = dimension.IsRetained ? Result.Fail : Result.Pass;
            return new Tuple<Result, System.Collections.Generic.IEnumerable<string>>(result, new [] {"Dimension in " + subType + "."});
            
        }
    }
}
