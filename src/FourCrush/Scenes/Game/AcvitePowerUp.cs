/*
 * Enum with a single value, NONE.
 */
namespace FourCrush.Scenes.Game
{
    public enum AcvitePowerUp
    {
        NONE
    }
}
