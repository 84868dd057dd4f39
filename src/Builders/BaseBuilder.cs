using NXOpen;
using System;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder Class Containing base functions required to administer Builders to clients without functionality.
    /// </summary>
    public abstract class BaseBuilder : IDisposable
    {
        //-----------------------------------------------Builder_Fields-----------------------------------------------

        private readonly Builder _builder;

        //-----------------------------------------------Constructor_Region-----------------------------------------------
        protected BaseBuilder(Builder builder) { _builder = builder; }

        //-----------------------------------------------Builder_Functions-----------------------------------------------

        //! <summary>
        /// Dispose method to safely eliminate invocation of members on builder that has been committed.
        /// </summary>
        public virtual void Dispose()
        {
            // Destroy releases the NX builder; call Commit before Dispose, because the builder
            // cannot be used after Destroy.
            _builder.Destroy();
        }

        //! <summary>
        /// Commit statements for safe building of feature on NX part.
        /// </summary>
        public virtual void Commit()
        {
            // Commit does not destroy the builder; the caller still has to Dispose it.
            _builder.Commit();
        }
    }//BaseBuilder_End
}
