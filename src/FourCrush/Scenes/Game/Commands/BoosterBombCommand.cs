/*
 * Turns the draggable current shape into a bomb for as long as the power-up is active. While it is
 * dragged, the hovered square of the field is highlighted. When it is dropped on a valid spot, the
 * occupied cells there are destroyed and scored, and a bomb element is placed on the centre cell.
 * The drag handlers share _lastPosition, _selectedCells, _cellUnderBomb and _selectedBombCell. The
 * handlers are subscribed in OnStart and removed in OnReleaseResources.
 */
using FourCrush.App;
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.Domain;
using FourCrush.Scenes.Game.Pool;
using FourCrush.Scenes.Game.States;
using FourCrush.Scenes.Game.Utils;
using System.Linq;
using SyroLio.Core;
using UnityEngine;

namespace FourCrush.Scenes.Game.Commands
{
    public class BoosterBombCommand : PowerUpCommand
    {
        /// <summary>
        /// These properties read through _controller, so they only work after OnStart has assigned
        /// it.
        /// </summary>
        private DraggableShapeComponent _currentShapeComponent => _controller.View.FieldComponent.CurrentShapeComponent;
        private FieldModel _fieldModel => _controller.FieldController.Model;
        private RectTransform _field => _controller.View.FieldComponent.FieldRect;
        private CellComponent[,] currentShapeCells;
        private GameSceneController _controller;
        private System.Collections.Generic.List<CellComponent> _selectedCells;
        private CellComponent _cellUnderBomb;
        private CellComponent _selectedBombCell;
        private Vector2Int _lastPosition;

        protected override void OnStart(params object[] args)
        {
            base.OnStart(args);

            _controller = (GameSceneController) args[0];
            // The subscriptions come after _controller is set, because _currentShapeComponent
            // reads through it.
            _currentShapeComponent.Dragged += OnShapeDragged;
            _currentShapeComponent.DragEnded += OnShapeDragEnded;

            _selectedCells = new System.Collections.Generic.List<CellComponent>();

            // A square grid of empty cells with BOOSTER_BOMB_RADIUS on each side. Only the entry
            // at index 10 becomes the bomb cell.
            var bombShapeCells = new CellData[GameSettings.BOOSTER_BOMB_RADIUS * GameSettings.BOOSTER_BOMB_RADIUS];

            for (int i = 0; i < bombShapeCells.Length; i++)
            {
                bombShapeCells[i] = new CellData
                {
                    CellType = CellType.EMPTY,
                };
            }

            bombShapeCells[10].CellType = CellType.POWER_BOMB;
            bombShapeCells[10].ElementType = ElementType.NONE;

            var config = new ShapeCellConfig {Cells = bombShapeCells, Offset = GameSettings.BOMB_OFFSET};
            _currentShapeComponent.InitializeCells(config, _controller.PoolManager);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            
            _currentShapeComponent.Dragged -= OnShapeDragged;
            _currentShapeComponent.DragEnded -= OnShapeDragEnded;
        }

        private void OnShapeDragged(RectTransform shapeRect)
        {
            var scale = _controller.View.Canvas.scaleFactor;
            var pos = FieldUtils.GetRectPositionFromRect(shapeRect, _field, scale);
            var index = FieldUtils.CalculateIndexOfHoverCell(pos, _field.sizeDelta.x, _field.sizeDelta.y, scale);

            // Skips the work while the hover stays on the same cell. _lastPosition starts at
            // (0,0), so a first hover on (0,0) is treated as unchanged.
            if (_lastPosition == index)
            {
                return;
            }

            _lastPosition = index;

            // The hover index is the top-left of the area, and the bomb sits at index plus
            // (center, center). Integer division is used, so a radius of 5 gives 2, and index
            // (3,4) puts the bomb on (5,6).
            var center = GameSettings.BOOSTER_BOMB_RADIUS / 2;
            
            // Clears the previous highlights before the new ones are worked out, so only one area
            // glows at a time.
            _selectedCells.ForEach(x => ((CellElement) x.JarElement).ShowGlowImage(false));
            _selectedCells.Clear();

            if (_cellUnderBomb != null)
            {
                _cellUnderBomb.Glow.SetActive(false);
            }
            
            // When the bomb can't go here, no highlight remains and _selectedCells stays empty,
            // which makes a drop do nothing.
            if (!FieldAnalyzer.CanPasteBombBooster(index + new Vector2Int(center, center), 1))
            {
                return;
            }
            
            _cellUnderBomb = _fieldModel.CellMap[index + new Vector2Int(center, center)];
            _cellUnderBomb.Glow.SetActive(true);
            
            _selectedCells = FieldAnalyzer.CalculateUsedCellsInArea(_fieldModel.CellMap, index, GameSettings.BOOSTER_BOMB_RADIUS);
            _selectedCells.ForEach(x => ((CellElement) x.JarElement).ShowGlowImage(true));
            _selectedBombCell = _fieldModel.CellMap[index + new Vector2Int(center, center)];
        }
        
        private void OnShapeDragEnded(RectTransform shapeRect)
        {
            var scale = _controller.View.Canvas.scaleFactor;
            var pos = FieldUtils.GetRectPositionFromRect(shapeRect, _field, scale);
            var index = FieldUtils.CalculateIndexOfHoverCell(pos, _field.sizeDelta.x, _field.sizeDelta.y, scale);
            var center = GameSettings.BOOSTER_BOMB_RADIUS / 2;
            
            if (_cellUnderBomb != null)
            {
                _cellUnderBomb.Glow.SetActive(false);
            }
            
            // With nothing highlighted, the drop returns without Finish, so the command stays
            // active and the bomb shape stays draggable.
            if (_selectedCells.Any() == false)
            {
                return;
            }

            _selectedCells.ForEach(x => ((CellElement) x.JarElement).ShowGlowImage(false));
            
            // The position is checked again at the actual drop point. An invalid drop clears the
            // selection and leaves the command running.
            if (!FieldAnalyzer.CanPasteBombBooster(index + new Vector2Int(center, center), 1))
            {
                _selectedCells.Clear();
                    
                return;
            }
            
            _controller.View.Model.CurrentScore += _controller.FieldController.TryDestroyCellsInField(_selectedCells);
            _selectedCells.Clear();
            // A bomb element is spawned under the centre cell, and the cell is reset to empty with
            // that element before its jar is destroyed.
            var bombElement = _controller.FieldController.Pool.Spawn<PoolElement>(CellType.POWER_BOMB, ElementType.NONE, _selectedBombCell.transform);
            _selectedBombCell.Initialize(new CellData {CellType = CellType.EMPTY, ElementType = ElementType.NONE}, bombElement);
            _selectedBombCell.DestroyJar();
            // Redraws the regular current shape from the model. This command only replaced the
            // view, not CurrentShapeCells.
            _currentShapeComponent.InitializeCells(_fieldModel.CurrentShapeCells, _controller.PoolManager);
            
            Finish();
        }
    }
}
