/*
 * Named colors with explicit integer values, so member order differs from numeric order; no member
 * is zero, so the default value matches none.
 */
namespace TalvaZa.UFuncs.udoComponentBuilder
{
    public enum WelvanixComponentColor
    {
        Orange = 11,
        LightRedOrange = 113,
        DarkDullGreen = 101,
        ObscureDullGreen = 144,
        LightDullAzure = 92,
        MediumAzureCyan = 98,
        MediumAzureBlue = 134,
        AquaMarine = 14,
        DarkWeakRed = 167,
        DarkWeakMagenta = 166,
        Purple = 12,
        DarkHardOrange = 84,
        DarkDullBlue = 171,
        LightGrey = 87,
        DarkGrey = 130
    }
}
