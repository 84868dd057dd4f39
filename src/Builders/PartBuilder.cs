using NXOpen;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Part Builder Class Containing required functions required to administer Builders to client,
    /// required for administration of builders on NX parts.
    /// </summary>
    public abstract class PartBuilder<TBuilder> :Builder<TBuilder>
        where TBuilder : Builder
    {
            /// <summary>
            /// The part that created the builder, kept for derived classes.
            /// </summary>
            private protected readonly Part _part;

        protected PartBuilder(Part part, TBuilder builder)
            : base(builder)
        {
            _part = part;
        }    
    }
}
