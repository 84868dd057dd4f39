using NXOpen;
using NXOpen.Features;

namespace TalvaZa.Builders
{
    //! <summary>
    /// Base Builder for Extrude Type of feature which is used for extrusion of objects and sections subject to arguments.
    /// </summary>
    public class ExtrudeBuilder : PartBuilder<NXOpen.Features.ExtrudeBuilder>
    {
        //! <summary>
        /// Constructor for ExtrudeBuilder.
        /// </summary>
        /// <param name="part">NX Part object that builder is being built on in order to use functionalities provided in builder method.</param>
        /// <param name="startExtend">Expression for the start limit of the extrusion.</param>
        /// <param name="endExtend">Expression for the end limit of the extrusion.</param>
        /// <param name="section">Section to extrude.</param>
        /// <param name="direction">Direction of the extrusion.</param>
        public ExtrudeBuilder(Part part, string startExtend, string endExtend, Section section, Direction direction) : base(part ,part.Features.CreateExtrudeBuilder(null))
        {
            // The limits are expression strings, so a value such as "10" or an expression name is
            // taken as the right-hand side.
            _builder.Limits.StartExtend.Value.RightHandSide = startExtend;
            _builder.Limits.EndExtend.Value.RightHandSide = endExtend;
            // The section and the direction must already exist in the same part as the builder.
            _builder.Section = section;
            _builder.Direction = direction;
        }
    }
}
