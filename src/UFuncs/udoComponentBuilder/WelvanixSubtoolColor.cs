/*
 * Two subtool colors with explicit integer values; zero matches neither.
 */
namespace TalvaZa.UFuncs.udoComponentBuilder
{
    public enum WelvanixSubtoolColor
    {
        Blue = 211,
        Yellow = 42
    }
}
