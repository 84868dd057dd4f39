/*
 * Model holding a drain hole creator and its settings, both of which can be replaced.
 */
namespace TalvaZa.UFuncs.DrainHoleCreator
{
    public interface IDrainHoleModel
    {
        IDrainHoleCreator DrainHoleCreator { get; set; }
        IDrainHoleSettings DrainHoleSettings { get; set; }
    }
}
