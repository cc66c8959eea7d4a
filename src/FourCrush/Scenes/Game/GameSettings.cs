/*
 * Static field, shape and timing values read by the game code. An 11x11 field has 121 cells, and a
 * 4x4 shape is read from a flat 16-entry array.
 */
using UnityEngine;


namespace FourCrush.Scenes.Game
{
    public static class GameSettings
    {
        public static int FIELD_WIDTH = 11;
        public static int FIELD_HEIGHT = 11;

        public static int SHAPE_HEIGHT = 4;
        public static int SHAPE_WIDTH = 4;

        public static int BOOSTER_BOMB_RADIUS = 5;

        public static Vector2 DEFAULT_OFFSET = new Vector2(-18, 16);
        public static Vector2 BOMB_OFFSET = new Vector2(-20, 20);

        public static Vector2 SHAPE_SIZE_FIELD = new Vector2(70, 70);
        public static Vector2 SHAPE_SIZE_DEFAULT = new Vector2(50, 50);

        public static int FREE_ADS_DELEY = 5;
    }
}
