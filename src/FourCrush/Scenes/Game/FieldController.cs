/*
 * Runs the game field's cell operations on a shared FieldModel. It places the current shape onto
 * the cell map, removes those placed cells again, generates random shapes from templates, clears
 * matched cell sets for score, and turns ordinary cells into boosters. Cell visuals come from the
 * PoolManager, which spawns an element under a cell's transform; the cell is then initialised with
 * that element. Boosters are tracked in the model's BoosterMap, keyed by their pooled element.
 * When a booster's element starts its action, the controller unsubscribes, drops the map entry and
 * runs the matching bomb command against the scene controller.
 */
using FourCrush.App;
using FourCrush.Scenes.Game.Commands;
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.Domain;
using FourCrush.Scenes.Game.Pool;
using FourCrush.Scenes.Game.Utils;
using FourCrush.Scenes.Game.States;
using FourCrush.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using SyroLio.UI;
using SyroLio.Core;

namespace FourCrush.Scenes.Game
{
    [Serializable]
    public class FieldController
    {
        private FieldModel _model;
        private GameSceneController _sceneController;
        private PoolManager _poolManager;

        /// <summary>
        /// Serialized so it can be set in the inspector, but Initialize replaces the whole list.
        /// GenerateShapeData draws only from this list.
        /// </summary>
        [SerializeField]
        private List<ShapeCellConfig> _shapeTemplates;

        public FieldController(GameSceneController sceneController, PoolManager poolManager)
        {
            _model = new FieldModel();
            _sceneController = sceneController;
            _poolManager = poolManager;
        }

        public FieldModel Model { get { return _model; } }

        public PoolManager Pool { get { return _poolManager; } }

        public void Initialize(List<ShapeCellConfig> shapeTemplates)
        {
            _shapeTemplates = shapeTemplates;
        }

        /// <summary>
        /// Does nothing unless FieldAnalyzer.CanPasteShape accepts the current shape at this
        /// origin. Every non-empty cell placed is added to SelectedCellMap, so
        /// SubstractCellsFromField can take the placement back.
        /// </summary>
        public void SetCellsToField(Vector2Int vector, PoolManager pool)
        {
            if (!FieldAnalyzer.CanPasteShape(_model.CellMap, _model.CurrentShapeCells.Cells, vector))
            {
                return;
            }

            // Running index into the flat shape array, read row by row: with a 4x4 shape, (iX=1,
            // iY=2) reads Cells[6].
            int xIndex = 0;
            for (int iX = 0; iX < GameSettings.SHAPE_HEIGHT; iX++)
            {
                for (int iY = 0; iY < GameSettings.SHAPE_WIDTH; iY++, xIndex++)
                {
                    CellData cellData = (CellData)(_model.CurrentShapeCells.Cells[xIndex].Clone());
                    if (cellData.CellType == CellType.EMPTY)
                    {
                        continue;
                    }

                    // Shape rows offset the x coordinate and shape columns offset y. For example,
                    // origin (3,5) with iX=1 and iY=2 fills cell (4,7).
                    Vector2Int cellVector = new Vector2Int(vector.x + iX, vector.y + iY);
                    var spawnItem = pool.Spawn<PoolElement>(cellData.CellType, cellData.ElementType, _model.CellMap[cellVector].transform);
                    _model.CellMap[cellVector].Initialize(cellData, spawnItem);
                    _model.SelectedCellMap.Add(_model.CellMap[cellVector]);
                }
            }
        }

        /// <summary>
        /// Despawns the element of every cell recorded by SetCellsToField and empties the list, so
        /// a second call does nothing.
        /// </summary>
        public void SubstractCellsFromField()
        {
            if (!_model.SelectedCellMap.Any())
            {
                return;
            }

            _model.SelectedCellMap.ForEach(x => x.DespawnJar());
            _model.SelectedCellMap.Clear();
        }

        public ShapeCellConfig GenerateShapeData()
        {
            // Range with ints excludes the maximum, so maxCount is 4 or 5. Complexity is then 1 to
            // 3, or 1 to 4, so lower complexities come up more often.
            int maxCount = UnityEngine.Random.Range(4, 6);
            int complexity = UnityEngine.Random.Range(1, maxCount);

            List<ShapeCellConfig> configs = new List<ShapeCellConfig>();
            foreach (ShapeCellConfig config in _shapeTemplates)
            {
                if (config.Complexity == complexity)
                {
                    configs.Add(config);
                }
            }

            // Needs at least one template of the chosen complexity; an empty list here makes
            // configs[index] throw.
            int index = UnityEngine.Random.Range(0, configs.Count);
            ShapeCellConfig shape = new ShapeCellConfig(configs[index]);

            for (int i = 0; i < shape.Cells.Length; i++)
            {
                // Only ELEMENT cells get a random ElementType from 1 to 4; every other cell type
                // is set to 0.
                shape.Cells[i].ElementType = (ElementType)(shape.Cells[i].CellType == CellType.ELEMENT ? UnityEngine.Random.Range(1, 5) : 0);
            }

            return shape;
        }

        /// <summary>
        /// Destroys exactly the given cells and scores one point per cell. For example, 5 cells
        /// show a flying "5" at the last cell and return 5. An empty list returns 0 with no effect
        /// or sound.
        /// </summary>
        public int TryDestroyCellsInField(List<CellComponent> cells)
        {
            if (!cells.Any())
            {
                return 0;
            }

            foreach (var cell in cells)
            {
                cell.DestroyJar();
            }
            var flyScore = _poolManager.Spawn<FlyScoreComponent>(CellType.SCORE_TEXT, ElementType.NONE, cells.Last().transform);
            flyScore.Initialize(cells.Count);
            SoundManager.Instance.PlayEffect(SoundEffect.Destroy);
            return cells.Count;
        }

        /// <summary>
        /// Scores whatever FieldAnalyzer finds on the current map. Each cell set earns its own size
        /// and gets its own flying score at its last cell: sets of 4 and 6 return 10. BoosterSets
        /// only decide whether the early 0 return is taken; they add no score here.
        /// </summary>
        public int TryDestroyCellsInField()
        {
            var cellSets = FieldAnalyzer.AnalyzeCellsOnDestruction(_model.CellMap);
            if (!cellSets.CellSets.Any() && !cellSets.BoosterSets.Any())
            {
                return 0;
            }

            List<CellComponent> cells = new List<CellComponent>();

            int score = 0;
            foreach (var set in cellSets.CellSets)
            {
                int currentSetScore = 0;
                // One list is reused for all sets, so it is cleared each time and ends up holding
                // only this set's cells for the Last() call.
                cells.Clear();
                foreach (var cell in set)
                {
                    cells.Add(_model.CellMap[cell]);
                    currentSetScore++;
                    _model.CellMap[cell].DestroyJar();
                }

                var flyScore = _poolManager.Spawn<FlyScoreComponent>(CellType.SCORE_TEXT, ElementType.NONE, cells.Last().transform);
                
                flyScore.Initialize(currentSetScore);
                score += currentSetScore;
            }
            // Played once per call, however many sets were cleared.
            SoundManager.Instance.PlayEffect(SoundEffect.Destroy);
            return score;
        }

        /// <summary>
        /// Passing withBooster forces false, so the shape's fit on the field is ignored.
        /// </summary>
        public bool IsLose(bool withBooster = false)
        {
           
            bool isLose = !HasPlaceForShape(_model.CurrentShapeCells.Cells);
            if (withBooster)
            {
                isLose = false;
            }
            return isLose;
        }
        private bool IsPowerUpHelps()
        {
            if (AppController.Instance.Model.Bombs > 0)
            {
                return false;
            }
            if (AppController.Instance.Model.Rotates > 0)
            {
                var shapeConfig1 = _model.CurrentShapeCells;   
                bool isPowerUpHelps = !HasPlaceForShape(shapeConfig1.Cells);
                if (!isPowerUpHelps)
                {
                    return isPowerUpHelps;
                }
                var shapeConfig2 = FieldUtils.RotateShape(shapeConfig1);
                isPowerUpHelps = !HasPlaceForShape(shapeConfig2.Cells);
                if (!isPowerUpHelps)
                {
                    return isPowerUpHelps;
                }
                var shapeConfig3 = FieldUtils.RotateShape(shapeConfig2);
                isPowerUpHelps = !HasPlaceForShape(shapeConfig3.Cells);
                if (!isPowerUpHelps)
                {
                    return isPowerUpHelps;
                }
            }
            if (AppController.Instance.Model.Removes > 0)
            {
                return !HasPlaceForShape(_model.NextShapeCells.Cells);
            }

            return true;
        }

        /// <summary>
        /// Tries every origin (i, j) with each coordinate below CellMap.Count. It returns true if
        /// CanPasteShape accepts at least one origin; an empty map gives false.
        /// </summary>
        public bool HasPlaceForShape(CellData[] cells)
        {
            bool hasPlace = false;
            for (int i = 0; i < _model.CellMap.Count; i++)
            {
                for (int j = 0; j < _model.CellMap.Count; j++)
                {
                    if (FieldAnalyzer.CanPasteShape(_model.CellMap, cells, new Vector2Int(i, j)))
                    {
                        hasPlace = true;
                    }
                }
            }

            return hasPlace;
        }

        /// <summary>
        /// Picks a random ELEMENT cell and replaces its element with a booster of the same
        /// ElementType. The booster's CellType is drawn from the CellType values 3 through 6. With
        /// no ELEMENT cells, nothing happens.
        /// </summary>
        public void AddBooster()
        {
            var spawnItems = _model.CellMap.Values.Where(x => x.Data.CellType == CellType.ELEMENT).ToList();
            if (!spawnItems.Any())
            {
                return;
            }

            var rand = UnityEngine.Random.Range(0, spawnItems.Count);
            var cellType = (CellType)UnityEngine.Random.Range(3, 7);
            CellComponent cell = spawnItems[rand];
            CellData cellData = cell.Data;
            // The old element goes back to the pool before the new one is spawned under the same
            // transform.
            cell.DespawnJar();
            PoolElement spawnItem = _poolManager.Spawn<PoolElement>(cellType, cellData.ElementType, cell.transform);
            cellData.CellType = cellType;
            cell.Initialize(cellData, spawnItem);
            // Registers the new booster, so its action start and any cross-bomb timer reach this
            // controller.
            AddBooster(cell);
        }

        /// <summary>
        /// Cross bombs also get their cell linked and their timer hooked. The map entry is added
        /// only once per element, so a repeat call leaves the existing cell mapping unchanged.
        /// </summary>
        public void AddBooster(CellComponent cell)
        {
            if (cell.Data.CellType == CellType.CROSS_BOMB)
            {
                CrossBombElement element = (CrossBombElement)(cell.JarElement);
                element.Cell = cell;
                element.TimerFinished += OnCrossBombTimerFinished;
            }

            if (!_model.BoosterMap.ContainsKey(cell.JarElement))
            {
                _model.BoosterMap.Add(cell.JarElement, cell);
            }

            cell.JarElement.ActionStarted += OnJarActionStarted;
        }

        /// <summary>
        /// Unsubscribes first, so each registration triggers at most once. Elements no longer in
        /// BoosterMap are ignored, for example ones already expired by the cross-bomb timer. Cell
        /// types with no matching command are removed from the map and nothing else happens.
        /// </summary>
        private void OnJarActionStarted(PoolElement element)
        {
            element.ActionStarted -= OnJarActionStarted;
            if (element is CrossBombElement crossBomb)
            {
                crossBomb.TimerFinished -= OnCrossBombTimerFinished;
            }
            if (!_model.BoosterMap.ContainsKey(element))
            {
                return;
            }

            var cell = _model.BoosterMap[element];
            _model.BoosterMap.Remove(element);

            if (cell.Data.CellType == CellType.BOMB)
            {
                MonoCommand.Execute<BombCommand>(_sceneController, cell);
                return;
            }

            if (cell.Data.CellType == CellType.CROSS_BOMB)
            {
                MonoCommand.Execute<CrossBombComand>(_sceneController, cell);
                return;
            }

            if (cell.Data.CellType == CellType.VERTICAL_BOMB)
            {
                MonoCommand.Execute<VerticalBombCommand>(_sceneController, cell);
                return;
            }

            if (cell.Data.CellType == CellType.HORIZONTAL_BOMB)
            {
                MonoCommand.Execute<HorizontalBombCommand>(_sceneController, cell);
                return;
            }
        }

        private void OnCrossBombTimerFinished(PoolElement element, CellComponent cell)
        {
            CrossBombElement crossBomb = (CrossBombElement)element;
            // The data is cloned before the jar is despawned, so the original ElementType is still
            // available for the plain replacement element.
            CellData data = (CellData)cell.Data.Clone();
            crossBomb.TimerFinished -= OnCrossBombTimerFinished;
            // Despawns the jar through the cell mapped to this element, then removes the entry, so
            // a later action start from it is ignored.
            _model.BoosterMap[element].DespawnJar();
            _model.BoosterMap.Remove(element);
            CellData cellData = new CellData
            {
                CellType = CellType.ELEMENT,
                ElementType = data.ElementType,
            };

            var spawnItem = _poolManager.Spawn<PoolElement>(cellData.CellType, cellData.ElementType, cell.transform);
            cell.Initialize(cellData, spawnItem);
        }

        /// <summary>
        /// Flattens the map with x as the outer loop: on an 11x11 field, cell (2,3) lands at index
        /// 2*11+3 = 25. Every coordinate inside FIELD_WIDTH by FIELD_HEIGHT must exist in CellMap,
        /// or the lookup throws.
        /// </summary>
        public CellData[] GetFieldCells()
        {
            CellData[] cells = new CellData[GameSettings.FIELD_WIDTH * GameSettings.FIELD_HEIGHT];

            int cellIndex = 0;
            for (int x = 0; x < GameSettings.FIELD_WIDTH; x++)
            {
                for (int y = 0; y < GameSettings.FIELD_HEIGHT; y++, cellIndex++)
                {
                    cells[cellIndex] = Model.CellMap[new Vector2Int(x, y)].Data;
                }
            }

            return cells;
        }
    }
}
