using NXOpen;
using NXOpen.Features;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder for Chamfer Command and its main subclasses to extend and mimic specific functionality rather than actual argument tampering or move.
    /// </summary>
    public class ChamferBuilder : PartBuilderWithCollector<NXOpen.Features.ChamferBuilder>
    {
        //! <summary>
        /// Constructor for ChamferBuilder.
        /// </summary>
        /// <param name="part">Passed through in case of feature would be worked on is part process would require information.</param>
        public ChamferBuilder(Part part) : base(part, part.Features.CreateChamferBuilder(null))
        {

        }

        /// <summary>
        /// The chamfer's SmartCollector is the one SelectionRules reads and replaces.
        /// </summary>
        private protected override ScCollector Collector => _builder.SmartCollector;
    }
}
