/*
 * Turns a cell type and an element color into the prefab name that serves as a pool key. Each cell
 * type has its own dictionary from ElementType to name, built once in the static constructor.
 * CreatePrefabName picks the dictionary by cell type and indexes it with the color. The colored
 * kinds cover RED, BLUE, GREEN and GREY, while the power bomb and the score text have an entry
 * only for NONE.
 */
#region USING_DIRECTIVES

using System.Collections.Generic;
using FourCrush.Scenes.Game.States;

#endregion

namespace FourCrush.Scenes.Game.Pool {
    public static class PrefabConstructor {
        #region MEMBERS

        private static readonly Dictionary<ElementType, string> _jarMap;
        private static readonly Dictionary<ElementType, string> _crossBombMap;
        private static readonly Dictionary<ElementType, string> _verBombMap;
        private static readonly Dictionary<ElementType, string> _horBombMap;
        private static readonly Dictionary<ElementType, string> _squareBombMap;
        private static readonly Dictionary<ElementType, string> _powerBombMap;
        private static readonly Dictionary<ElementType, string> _scoreTextMap;

        #endregion

        static PrefabConstructor() {
            _jarMap = new Dictionary<ElementType, string> {
                {ElementType.RED, "JAR_RED"},
                {ElementType.BLUE, "JAR_BLUE"},
                {ElementType.GREEN, "JAR_GREEN"},
                {ElementType.GREY, "JAR_GREY"},
            };

            _crossBombMap = new Dictionary<ElementType, string> {
                {ElementType.RED, "CROSS_RED"},
                {ElementType.BLUE, "CROSS_BLUE"},
                {ElementType.GREEN, "CROSS_GREEN"},
                {ElementType.GREY, "CROSS_GREY"}
            };
            _verBombMap = new Dictionary<ElementType, string> {
                {ElementType.RED, "VER_RED"},
                {ElementType.BLUE, "VER_BLUE"},
                {ElementType.GREEN, "VER_GREEN"},
                {ElementType.GREY, "VER_GREY"}
            };
            _horBombMap = new Dictionary<ElementType, string> {
                {ElementType.RED, "HOR_RED"},
                {ElementType.BLUE, "HOR_BLUE"},
                {ElementType.GREEN, "HOR_GREEN"},
                {ElementType.GREY, "HOR_GREY"}
            };
            // Square bomb names start with "BOMB_", matching the pool names PoolManager precaches.
            _squareBombMap = new Dictionary<ElementType, string> {
                {ElementType.RED, "BOMB_RED"},
                {ElementType.BLUE, "BOMB_BLUE"},
                {ElementType.GREEN, "BOMB_GREEN"},
                {ElementType.GREY, "BOMB_GREY"}
            };

            // NONE is the only key here and in the score text map, so these two kinds take no
            // color.
            _powerBombMap = new Dictionary<ElementType, string> {
                {ElementType.NONE, "BOMB_BOOSTER"}
            };

            _scoreTextMap = new Dictionary<ElementType, string> {
                {ElementType.NONE, "SCORE_TEXT"}
            };
        }

        /// <summary>
        /// For example, (BOMB, RED) gives "BOMB_RED" and (POWER_BOMB, NONE) gives "BOMB_BOOSTER". A
        /// color missing from the chosen map, such as (ELEMENT, NONE) or (POWER_BOMB, RED), throws
        /// KeyNotFoundException from the indexer instead of returning an empty name.
        /// </summary>
        public static string CreatePrefabName(CellType cellType, ElementType elementType) {
            if(cellType == CellType.ELEMENT) {
                return _jarMap[elementType];
            }
            if(cellType == CellType.BOMB) {
                return _squareBombMap[elementType];
            }
            if(cellType == CellType.CROSS_BOMB) {
                return _crossBombMap[elementType];
            }
            if(cellType == CellType.HORIZONTAL_BOMB) {
                return _horBombMap[elementType];
            }
            if(cellType == CellType.VERTICAL_BOMB) {
                return _verBombMap[elementType];
            }
            if(cellType == CellType.POWER_BOMB) {
                return _powerBombMap[elementType];
            }
            if(cellType == CellType.SCORE_TEXT) {
                return _scoreTextMap[elementType];
            }

            // Cell types not handled above, such as EMPTY, give string.Empty, which PoolManager
            // turns into a null spawn.
            return string.Empty;
        }
    }
}
