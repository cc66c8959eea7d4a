/*
 * Holds the field state shared by FieldController: the cell map by coordinate, the current and
 * next shapes, the cells of the last placement, and active boosters by pooled element.
 */
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.Pool;

using System.Collections.Generic;

using UnityEngine;

namespace FourCrush.Scenes.Game
{
    public class FieldModel
    {
        public Dictionary<Vector2Int, CellComponent> CellMap;
        public ShapeCellConfig CurrentShapeCells;
        public ShapeCellConfig NextShapeCells;
        public List<CellComponent> SelectedCellMap;
        public Vector2Int LastPivotPosition;
        public int StepCount;
        public Dictionary<IPoolable, CellComponent> BoosterMap;

        /// <summary>
        /// Only BoosterMap is created here; the constructor leaves the other collections null.
        /// </summary>
        public FieldModel()
        {
            BoosterMap = new Dictionary<IPoolable, CellComponent>();
        }
    }
}
