using NXOpen;
using NXOpen.Features;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder for OffsetFacebuilder to create offsets on Faces with distance specified and uses PartBuilder with collector as part of inheritance.
    /// </summary>
    public class OffsetFaceBuilder : PartBuilderWithCollector<NXOpen.Features.OffsetFaceBuilder>
    {
        //! <summary>
        /// Constructor for OffsetFaceBuilder.
        /// </summary>
        /// <param name="part">NX Part object that builder is being built on in order to use functionalities provided in builder method.</param>
        public OffsetFaceBuilder(Part part) : base(part, part.Features.CreateOffsetFaceBuilder(null))
        {
        }

        //!-----------------------------------------------Offset_Properties-----------------------------------------------
        public string Distance
        {
            // The distance is an expression string, not a number.
            get => _builder.Distance.RightHandSide;
            set => _builder.Distance.RightHandSide = value;
        }
        /// <summary>
        /// A bool flag that is passed straight to the NX builder's Direction.
        /// </summary>
        public bool Direction
        {
            get => _builder.Direction;
            set => _builder.Direction = value;
        }

        //ScCollector type getter for OffsetFaceBuilder to enable selection of Faces for the command.
        private protected override ScCollector Collector => _builder.FaceCollector;
    }
}
