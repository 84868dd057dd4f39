/*
 * Holds the outcome of one validator on one part, all read-only once built. Every constructor
 * funnels into the first, which copies the nodes into an array. A lazy sequence is therefore
 * enumerated once, at construction, and later changes to the caller's collection do not show.
 */
using System.Collections.Generic;
using System.Linq;
using NXOpen;
using TalvaZa.UFuncs.DesignCheck.AttributesAndInterfaces;
using TalvaZa.UFuncs.DesignCheck.UI;

namespace TalvaZa.UFuncs.DesignCheck
{
    /// <summary>
    /// What one validator found in one part, with the nodes the tree shows for it.
    /// </summary>
    public class DesignCheckResult
    {
        public DesignCheckResult(Result result, Part partChecked, IBaseValidator validatorUsed, IEnumerable<ObjectNode> objectNodes)
        {
            Result = result;
            PartChecked = partChecked;
            ValidatorUsed = validatorUsed;
            // ToArray runs the sequence now, so node creation, such as one per message, happens
            // here.
            ObjectNodes = objectNodes.ToArray();
        }

        /// <summary>
        /// The cast makes this call resolve to the IEnumerable constructor instead of itself. With
        /// no nodes passed, params gives an empty array, so ObjectNodes is empty, as for a plain
        /// Pass.
        /// </summary>
        public DesignCheckResult(Result result, Part partChecked, IBaseValidator validatorUsed, params ObjectNode[] objectNodes)
            : this(result, partChecked, validatorUsed, (IEnumerable<ObjectNode>)objectNodes)
        {
        }

        /// <summary>
        /// One node for each message.
        /// </summary>
        public DesignCheckResult(Result result, Part partChecked, IBaseValidator validatorUsed, string[] messages)
            : this(result, partChecked, validatorUsed, messages.Select(message => new ObjectNode(message)))
        {
        }

        /// <summary>
        /// Passed is Pass, else Fail.
        /// </summary>
        public DesignCheckResult(bool passed, Part partChecked, IBaseValidator validatorUsed, IEnumerable<ObjectNode> objectNodes)
            : this(passed ? Result.Pass : Result.Fail, partChecked, validatorUsed, objectNodes)
        {
        }

        /// <summary>
        /// The same cast routes to the bool-and-IEnumerable constructor, which maps true to Pass
        /// and false to Fail.
        /// </summary>
        public DesignCheckResult(bool passed, Part partChecked, IBaseValidator validatorUsed, params ObjectNode[] objectNodes)
            : this(passed, partChecked, validatorUsed, (IEnumerable<ObjectNode>)objectNodes)
        {
        }

        public Result Result { get; }

        public Part PartChecked { get; }

        public IBaseValidator ValidatorUsed { get; }

        public IEnumerable<ObjectNode> ObjectNodes { get; }
    }
}
