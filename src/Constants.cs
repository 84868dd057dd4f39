using NXOpen.UF;

namespace TalvaZa
{
    /// <summary>
    /// Values shared by the library and the ufuncs.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Which half of a die assembly a detail belongs to.
        /// </summary>
        public enum AssemblyUprLwr
        {
            Lower = 0,
            Upper
        }

        public enum UnitEnum
        {
            Inches,
            Millimeters
        }

        /// <summary>
        /// Selection mask for components.
        /// </summary>
        public static UFUi.Mask Mask_Component => new UFUi.Mask { object_type = UFConstants.UF_component_type, object_subtype = 0, solid_type = 0 };

        /// <summary>
        /// Selection mask for the edges of solid bodies.
        /// </summary>
        public static UFUi.Mask Mask_Edge => new UFUi.Mask { object_type = UFConstants.UF_solid_type, object_subtype = 0, solid_type = UFConstants.UF_UI_SEL_FEATURE_ANY_EDGE };

        public static UFUi.Mask ComponentMask => Mask_Component;
    }
}
