using NXOpen;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder Class Containing base functions required to administer Builders to clients without functionality.
    /// </summary>
    public abstract class Builder<TBuilder> : BaseBuilder where TBuilder : Builder
    {
        //! <summary>
        /// Safely assigned member of generic type inheriting Builder so that it allows builder to be administered and safely destructed and committed.
        /// </summary>
        private protected readonly TBuilder _builder;

        //! <summary>
        /// Constructor for the Builder class containing primary members to destruct properly when administering builder objects for features.
        /// </summary>
        /// <param name="builder">Builder Instance to act as backbone for clients application.</param>
        protected Builder(TBuilder builder) : base(builder)
        {
            // A typed copy of the reference the base already holds, so derived classes can reach
            // members specific to TBuilder without casting.
            _builder = builder;
        }   
    }
}
