/*
 * Enum with two named values, set to 3100 and 3200.
 */
namespace FourCrush.Scenes.Game
{
    public enum Queue
    {
        TRSPRNT_P100 = 3100,
        TRSPRNT_P200 = 3200
    }
}
