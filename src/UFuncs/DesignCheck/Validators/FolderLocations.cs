/*
 * Passes a part when a job folder can be built from it, or when its full path starts with one of
 * three fixed prefixes; otherwise it fails. Edit returns a copy of a result with the part's full
 * path appended as an extra node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalvaZa.JobFolders;
using TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces;
using TalvaZa.UFuncs.DesignCheck.UI;
using NXOpen;

namespace TalvaZa.UFuncs.DesignCheck.Validators
{
    public class FolderLocations : IValidator, IEditResult
    {

        public DesignCheckResult Edit(DesignCheckResult result)
        {
            // ToList makes a new list, so the appended node does not change the incoming result's
            // node collection.
            List<ObjectNode> nodes = result.ObjectNodes.ToList();
            // ReSharper disable once PossibleNullReferenceException
            nodes.Add(new ObjectNode(result.PartChecked.FullPath));
            return new DesignCheckResult(result.Result, result.PartChecked, result.ValidatorUsed, nodes);
        }

        public IEnumerable<DesignCheckResult> Validate(Part part)
        {
            IGFolder folder = GFolder.CreateOrNull(part);
            if (folder != null)
            {
                // valid folder, return pass
                yield return new DesignCheckResult(Result.Pass, part, this, new[] {"Part is valid."});
                yield break;
            }

            // These are matched as plain, case-sensitive prefixes with StartsWith, not as regular
            // expressions.
            string[] regexes = {@"G:\0Library", @"G:\0Press", "W:\\",};

            foreach (var str in regexes)
            {
                if (part.FullPath.StartsWith(str))
                {
                    yield return new DesignCheckResult(Result.Pass, part, this, new[] {"Part is valid."});
                    yield break;
                }
            }

            yield return new DesignCheckResult(Result.Fail, part, this, new[] {"Part is in invalid location."});
        }

    }
}
