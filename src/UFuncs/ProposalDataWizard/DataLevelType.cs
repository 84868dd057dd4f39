/*
 * Data level, either revision or study.
 */
namespace TalvaZa.UFuncs.ProposalDataWizard
{
    public enum DataLevelType
    {
        Revision,
        Study,
    }
}
