/*
 * Constant column indices for detail, required, description and material, plus StartRow 16 as the
 * first row.
 */
namespace TalvaZa.UFuncs.BillOfMaterial
{
    public static class BomProperties
    {
        public const int DetailColumn = 1;
        public const int RequiredColumn = 2;
        public const int DescriptionColumn = 3;
        public const int MaterialColumn = 4;
        public const int StartRow = 16;
    }
}
