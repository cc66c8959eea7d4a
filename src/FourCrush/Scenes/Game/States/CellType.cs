/*
 * Cell contents; the play host's Grid draws each one as a single character.
 */
namespace FourCrush.Scenes.Game.States
{
    public enum CellType
    {
        EMPTY,
        ELEMENT,
        POWER_BOMB,
        BOMB,
        CROSS_BOMB,
        VERTICAL_BOMB,
        HORIZONTAL_BOMB,
        SCORE_TEXT
    }
}
