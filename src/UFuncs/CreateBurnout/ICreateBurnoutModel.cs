/*
 * Model contract to select parts and to create or delete burnouts for a part.
 */
using NXOpen;

namespace TalvaZa.UFuncs.CreateBurnout
{
    public interface ICreateBurnoutModel
    {
        Part[] SelectParts();

        void DeleteBurnout(Part part);

        void CreateBurnout(Part part);
    }
}
