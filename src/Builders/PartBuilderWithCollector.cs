using NXOpen;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Part Builder Class Containing required functions required to administer Builders to client including collector and selection intent rules,
    /// required for administration of builders on NX parts.
    /// </summary>
    public abstract class PartBuilderWithCollector<TBuilder> : PartBuilder<TBuilder>
        where TBuilder : Builder
    {
        //! <summary>
        /// Collector Scollector method declared in order to be used by inherited classes to allow implementation of collectors for objects required in the feature.
        /// </summary>
        private protected abstract ScCollector Collector { get; }

        //! <summary>
        /// Constructor method for PartBuilderWithCollector.
        /// </summary>
        /// <param name="part">NX Part object that builder is being built on in order to use functionalities provided in builder method.</param>
        /// <param name="builder">NX builder being administered.</param>
        protected PartBuilderWithCollector(Part part, TBuilder builder)
            : base(part, builder)
        {
        }

        //! <summary>
        /// PartBuilderWithCollector memberr named SelectionRules which extracts and replaces SelectionIntentRules based on the collectors active in the section of the contructor for PartBuilderWithCollector
        /// </summary>
        public SelectionIntentRule[] SelectionRules
        {
            get
            {
                // GetRules hands back the current rules through an out array.
                Collector.GetRules(out var rule);
                return rule;
            }

            // Passing false as the second argument means every existing rule is replaced rather
            // than added to.
            set { Collector.ReplaceRules(value, false); }
        }
    }
}
