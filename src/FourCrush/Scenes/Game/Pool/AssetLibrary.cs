/*
 * String keys for pooled prefabs. Jars, square bombs, horizontal bombs, vertical bombs and cross
 * bombs each come in red, green, blue and grey. A single booster bomb key and a score-text key
 * complete the set. Each constant's value is the key name itself, so any prefab or asset entry
 * that uses one must match this exact text.
 */
using UnityEngine;

namespace FourCrush.Scenes.Game.Pool
{
    public class AssetLibrary
    {
        public const string JAR_RED_PREFAB = "JAR_RED";
        public const string JAR_GREEN_PREFAB = "JAR_GREEN";
        public const string JAR_BLUE_PREFAB = "JAR_BLUE";
        public const string JAR_GREY_PREFAB = "JAR_GREY";

        public const string SQUARE_BOMB_RED_PREFAB = "BOMB_RED";
        public const string SQUARE_BOMB_GREEN_PREFAB = "BOMB_GREEN";
        public const string SQUARE_BOMB_BLUE_PREFAB = "BOMB_BLUE";
        public const string SQUARE_BOMB_GREY_PREFAB = "BOMB_GREY";

        public const string HORIZONTAL_BOMB_RED_PREFAB = "HOR_RED";
        public const string HORIZONTAL_BOMB_GREEN_PREFAB = "HOR_GREEN";
        public const string HORIZONTAL_BOMB_BLUE_PREFAB = "HOR_BLUE";
        public const string HORIZONTAL_BOMB_GREY_PREFAB = "HOR_GREY";
        
        public const string VERTICAL_BOMB_RED_PREFAB = "VER_RED";
        public const string VERTICAL_BOMB_GREEN_PREFAB = "VER_GREEN";
        public const string VERTICAL_BOMB_BLUE_PREFAB = "VER_BLUE";
        public const string VERTICAL_BOMB_GREY_PREFAB = "VER_GREY";

        public const string CROSS_BOMB_RED_PREFAB = "CROSS_RED";
        public const string CROSS_BOMB_GREEN_PREFAB = "CROSS_GREEN";
        public const string CROSS_BOMB_BLUE_PREFAB = "CROSS_BLUE";
        public const string CROSS_BOMB_GREY_PREFAB = "CROSS_GREY";

        public const string BOOSTER_BOMB = "BOMB_BOOSTER";

        public const string SCORE_TEXT = "SCORE_TEXT";
    }
}
