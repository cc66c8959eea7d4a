/*
 * Static queries over the game field, a dictionary of cell components keyed by grid index. They
 * test whether a shape fits at a pivot, gather non-empty cells in a square area, a row, a column
 * or both, and find connected groups of same-element cells. The group search uses static scratch
 * fields that AnalyzeCellsOnDestruction creates, fills through the recursive FillCellSet and sets
 * back to null before returning, so FillCellSet only works inside that call.
 */
using System.Collections.Generic;
using System.Linq;
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.Domain;
using FourCrush.Scenes.Game.States;
using SyroLio.Core;
using UnityEngine;

namespace FourCrush.Scenes.Game.Utils
{
    public class FieldAnalyzer
    {
        public static bool CanPasteShape(Dictionary<Vector2Int, CellComponent> fieldCells, CellData[] shapeCells,
            Vector2Int pivot)
        {
            // Walks the shape grid row by row, so index equals i * SHAPE_WIDTH + j. The shape cell
            // at row i, column j lands on field (pivot.x + i, pivot.y + j); for pivot (2,3), the
            // cell at row 1, column 0 checks field (3,3).
            var index = 0;
            for (var i = 0; i < GameSettings.SHAPE_HEIGHT; i++)
            {
                for (var j = 0; j < GameSettings.SHAPE_WIDTH; j++, index++)
                {
                    var shapeCell = shapeCells[index];
                    // Empty shape cells never block placement, even where they would fall outside
                    // the field.
                    if (shapeCell.CellType == CellType.EMPTY)
                    {
                        continue;
                    }

                    var relativeIndex = new Vector2Int(pivot.x + i, pivot.y + j);
                    // Any non-empty cell that lands off the field or on an occupied field cell
                    // rejects the whole placement.
                    if (!FieldUtils.ExistsPivot(relativeIndex,
                        GameSettings.FIELD_HEIGHT,
                        GameSettings.FIELD_WIDTH))
                    {
                        return false;
                    }

                    var cell = fieldCells[relativeIndex];
                    if (cell.Data.CellType != CellType.EMPTY)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        public static bool CanPasteBombBooster(Vector2Int pivot, int area)
        {
            return FieldUtils.ExistsPivot(pivot, GameSettings.FIELD_HEIGHT, GameSettings.FIELD_WIDTH);
        }

        public static List<CellComponent> CalculateUsedCellsInArea(Dictionary<Vector2Int, CellComponent> fieldCells,
            Vector2Int index, int area)
        {
            var crushCells = new List<CellComponent>();

            // Scans an area-by-area square with its corner at index, growing toward larger x and
            // y: area 3 at (1,1) covers (1,1) to (3,3), up to 9 cells. Off-field indices and empty
            // cells are skipped, and an area of 0 or less yields an empty list.
            for (var i = 0; i < area; i++)
            {
                for (var j = 0; j < area; j++)
                {
                    var calcIndex = new Vector2Int(index.x + i, index.y + j);
                    
                    if (calcIndex.x < 0 || calcIndex.x >= GameSettings.FIELD_WIDTH) continue;
                    if (calcIndex.y < 0 || calcIndex.y >= GameSettings.FIELD_HEIGHT) continue;
                    
                    var cellComponent = fieldCells[calcIndex];
                    if (cellComponent.Data.CellType == CellType.EMPTY)
                    {
                        continue;
                    }

                    crushCells.Add(cellComponent);
                }
            }

            return crushCells;
        }

        public static List<CellComponent> CalculateHorizontalCells(Dictionary<Vector2Int, CellComponent> fieldCells,
            Vector2Int index)
        {
            var crushCells = new List<CellComponent>();

            // Keeps x fixed at index.x and walks every y, collecting the non-empty cells of that
            // line.
            for (var i = 0; i < GameSettings.FIELD_WIDTH; i++)
            {
                var cellComponent = fieldCells[new Vector2Int(index.x, i)];
                if (cellComponent.Data.CellType == CellType.EMPTY)
                {
                    continue;
                }

                crushCells.Add(cellComponent);
            }

            return crushCells;
        }
        
        public static List<CellComponent> CalculateVerticalCells(Dictionary<Vector2Int, CellComponent> fieldCells,
            Vector2Int index)
        {
            var crushCells = new List<CellComponent>();

            // The vertical counterpart: y stays fixed at index.y while x runs across FIELD_HEIGHT.
            for (var i = 0; i < GameSettings.FIELD_HEIGHT; i++)
            {
                var cellComponent = fieldCells[new Vector2Int(i, index.y)];
                if (cellComponent.Data.CellType == CellType.EMPTY)
                {
                    continue;
                }

                crushCells.Add(cellComponent);
            }

            return crushCells;
        }

        public static List<CellComponent> CalculateCrossCells(Dictionary<Vector2Int, CellComponent> fieldCells,
            Vector2Int index)
        {
            var crushCells = new List<CellComponent>();
            // The two lists are simply joined, so a non-empty cell at index itself appears twice
            // in the result.
            crushCells.AddRange(CalculateHorizontalCells(fieldCells, index));
            crushCells.AddRange(CalculateVerticalCells(fieldCells, index));

            return crushCells;
        }

        #region Threadsafe Methods To Analyze Cells

        private static Dictionary<Vector2Int, CellData> _cellDataMap;
        private static Dictionary<Vector2Int, bool> _isCheckedMap;
        private static List<List<Vector2Int>> _cellSetsList;
        private static List<List<Vector2Int>> _boosterSetsList;

        public static CellSetsData AnalyzeCellsOnDestruction(Dictionary<Vector2Int, CellComponent> cellComponents)
        {
            // Only non-empty cells enter the data map, so later key lookups reject empty cells and
            // off-field positions alike.
            _cellDataMap = new Dictionary<Vector2Int, CellData>();
            foreach (var cellComponent in cellComponents)
            {
                if (cellComponent.Value.Data.CellType != CellType.EMPTY)
                {
                    _cellDataMap.Add(cellComponent.Key, cellComponent.Value.Data);
                }
            }

            _isCheckedMap = new Dictionary<Vector2Int, bool>();
            foreach (var cellData in _cellDataMap)
            {
                _isCheckedMap.Add(cellData.Key, false);
            }

            _cellSetsList = new List<List<Vector2Int>>();
            _boosterSetsList = new List<List<Vector2Int>>();

            // Every still-unchecked cell opens a new group and flood-fills it, and groups under
            // four cells are dropped. Three equal cells in a row give a group of 3 and are
            // discarded; a 2x2 block of one element gives a group of 4 that is kept.
            foreach (var cellData in _cellDataMap)
            {
                if (!_isCheckedMap[cellData.Key])
                {
                    _cellSetsList.Add(new List<Vector2Int>());
                    _boosterSetsList.Add(new List<Vector2Int>());
                    FillCellSet(cellData.Key.x, cellData.Key.y, cellData.Value.ElementType);

                    if (_cellSetsList[_cellSetsList.Count - 1].Count < 4)
                    {
                        _cellSetsList.RemoveAt(_cellSetsList.Count - 1);
                    }
                }
            }

            var data = new CellSetsData();
            data.CellSets = _cellSetsList;

            // Scratch state is cleared before returning; only the list of kept groups survives in
            // the result.
            _cellSetsList = null;
            _boosterSetsList = null;

            _cellDataMap = null;
            _isCheckedMap = null;

            return data;
        }

        private static void FillCellSet(int x, int y, ElementType color)
        {
            // The cell is marked checked first, so no neighbour recursion can come back to it.
            _isCheckedMap[new Vector2Int(x, y)] = true;

            // Neighbours are tried in the order x-1, y+1, x+1, y-1. Each must exist in the map, be
            // unchecked and share the element type, and the recursion depth grows with the group's
            // size.
            if (_isCheckedMap.ContainsKey(new Vector2Int(x - 1, y)) && !_isCheckedMap[new Vector2Int(x - 1, y)] &&
                _cellDataMap[new Vector2Int(x - 1, y)].ElementType == color)
            {
                FillCellSet(x - 1, y, color);
            }

            if (_isCheckedMap.ContainsKey(new Vector2Int(x, y + 1)) && !_isCheckedMap[new Vector2Int(x, y + 1)] &&
                _cellDataMap[new Vector2Int(x, y + 1)].ElementType == color)
            {
                FillCellSet(x, y + 1, color);
            }

            if (_isCheckedMap.ContainsKey(new Vector2Int(x + 1, y)) && !_isCheckedMap[new Vector2Int(x + 1, y)] &&
                _cellDataMap[new Vector2Int(x + 1, y)].ElementType == color)
            {
                FillCellSet(x + 1, y, color);
            }

            if (_isCheckedMap.ContainsKey(new Vector2Int(x, y - 1)) && !_isCheckedMap[new Vector2Int(x, y - 1)] &&
                _cellDataMap[new Vector2Int(x, y - 1)].ElementType == color)
            {
                FillCellSet(x, y - 1, color);
            }

            // The cell is appended after its neighbours, into whichever group
            // AnalyzeCellsOnDestruction opened last.
            _cellSetsList[_cellSetsList.Count - 1].Add(new Vector2Int(x, y));
        }

        #endregion
    }
}
