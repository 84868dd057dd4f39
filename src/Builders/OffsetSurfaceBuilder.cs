/*
 * Wraps an NX offset-surface builder created on the given part, and passes the tolerance and
 * output option straight through to it.
 */
using NXOpen;
using NXOpen.Features;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder for creating Offset Surfaces using the parameters defined.
    /// </summary>
    public class OffsetSurfaceBuilder : PartBuilder<NXOpen.Features.OffsetSurfaceBuilder>
    {
        public OffsetSurfaceBuilder(Part part)
            : base(part, part.Features.CreateOffsetSurfaceBuilder(null))
        {
            // Set through the property, so this default is written into the NX builder at
            // construction.
            Tolerance = 0.0004;   //Default
        }

        #region Properties (3) 

        // Public Properties (3) 

        public double Tolerance
        {
            get => _builder.Tolerance;
            set => _builder.Tolerance = value;
        }

        public string OffsetDistance { get; set; }

        public NXOpen.Features.OffsetSurfaceBuilder.OutputOptionType OutputOptionType
        {
            get { return _builder.OutputOption; }
            set { _builder.OutputOption = value; }
        }

        #endregion Properties 

    }

}
