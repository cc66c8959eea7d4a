/*
 * Power-up kinds: none, bomb, rotate and remove.
 */
namespace FourCrush.Scenes.Game.PowerUps
{
    public enum PowerUpType
    {
        NONE,
        BOMB,
        ROTATE,
        REMOVE
    }
}
