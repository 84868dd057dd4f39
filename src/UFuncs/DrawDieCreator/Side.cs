/*
 * Six sides: top, bottom, right, left, front and back.
 */
namespace TalvaZa.UFuncs.DrawDieCreator
{
    public enum Side
    {
        Top,
        Bottom,
        Right,
        Left,
        Front,
        Back
    }
}
