/*
 * Element colours: NONE at zero, then red, green, blue and grey.
 */
namespace FourCrush.Scenes.Game.States
{
    public enum ElementType
    {
        NONE,
        RED,
        GREEN,
        BLUE,
        GREY
    }
}
