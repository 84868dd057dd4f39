/*
 * Mathdata kind, either master or history.
 */
namespace TalvaZa.UFuncs.ProposalDataWizard
{
    public enum MathdataType
    {
        Master,
        History,
    }
}
