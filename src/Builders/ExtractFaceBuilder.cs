using NXOpen;
using NXOpen.Features;


namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder for Extract Face Type of Feature which is used to extract part of objects of arguments.
    /// </summary>
    public class ExtractFaceBuilder : PartBuilderWithCollector<NXOpen.Features.ExtractFaceBuilder>
    {
        //! <summary>
        /// Constructor for ExtractFaceBuilder. 
        /// </summary>
        /// <param name="part">NX Part object that builder is being built on in order to use functionalities provided in builder method.</param>
        public ExtractFaceBuilder(Part part) : base(part, part.Features.CreateExtractFaceBuilder(null))
        {
        }
        //!-----------------------------------------------Member_Properties-----------------------------------------------
        public NXOpen.Features.ExtractFaceBuilder.FeatureOptionType FeatureOptionType
        {
            // Each property writes straight through to the wrapped NX builder, so values take
            // effect only when Commit runs.
            get { return _builder.FeatureOption; }
            set { _builder.FeatureOption = value; }
        }

        /// <summary>
        /// Associative controls whether the extracted result stays linked to its source.
        /// </summary>
        public bool Associative
        {
            get { return _builder.Associative; }
            set { _builder.Associative = value; }
        }

        /// <summary>
        /// Only has meaning while Associative is set.
        /// </summary>
        public bool FixAtCurrentTimestamp
        {
            get { return _builder.FixAtCurrentTimestamp; }
            set { _builder.FixAtCurrentTimestamp = value; }
        }

        public NXOpen.Features.ExtractFaceBuilder.ExtractType ExtractType
        {
            get { return _builder.Type; }
            set { _builder.Type = value; }
        }

        public NXOpen.Features.ExtractFaceBuilder.ParentPartType ParentPartType
        {
            get { return _builder.ParentPart; }
            set { _builder.ParentPart = value; }
        }

        public bool InheritDisplayProperties
        {
            get { return _builder.InheritDisplayProperties; }
            set { _builder.InheritDisplayProperties = value; }
        }

        public bool MakePositionIndependent
        {
            get { return _builder.MakePositionIndependent; }
            set { _builder.MakePositionIndependent = value; }
        }
        //ScCollector type getter for ExtractFaceBuilder
        private protected override ScCollector Collector => _builder.ExtractBodyCollector;
    }
}
