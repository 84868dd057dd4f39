/*
 * Selection callback reply of continue or exit; Continue is zero and therefore the default.
 */
namespace TalvaZa.Ui
{
    public enum SelCbResponse
    {
        Continue = 0,
        Exit = 1
    }
}
