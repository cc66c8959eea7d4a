/*
 * Shape built from cell slots laid out by a grid. OnStart records the anchored position that
 * DraggableShapeComponent returns to after a drag. InitializeCells reads the flat shape.Cells
 * row-major over SHAPE_HEIGHT × SHAPE_WIDTH, spawns an element for each slot, releases the old one
 * and initializes the slot. Because CellComponent.Initialize resets layers to TRSPRNT_P100, the
 * image is then raised to TRSPRNT_P200 with its night frame 5 above, so shapes draw above field
 * cells.
 */
using FourCrush.Scenes.Game.Config;
using FourCrush.Scenes.Game.Pool;
using SyroLio.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace FourCrush.Scenes.Game
{
    public class ShapeComponent : MGComponent
    {
        [SerializeField] protected RectTransform _rectTransform;
        [SerializeField] protected RectTransform _pivotRectTransform;
        [SerializeField] protected CellComponent[] _cellComponents;
        [SerializeField] protected GridLayoutGroup _grid;

        public RectTransform Rect => _rectTransform;

        public CellComponent[] Cells => _cellComponents;


        protected Vector3 _initialPosition;

        protected override void OnStart()
        {
            _initialPosition = _rectTransform.anchoredPosition3D;
        }

        public void InitializeCells(ShapeCellConfig shape, PoolManager pool)
        {
            int count = 0;
            // Both shape.Cells and _cellComponents need at least SHAPE_HEIGHT × SHAPE_WIDTH
            // entries, or indexing throws.
            for (int i = 0; i < GameSettings.SHAPE_HEIGHT; i++)
            {
                for (int j = 0; j < GameSettings.SHAPE_WIDTH; j++)
                {
                    var cellData = shape.Cells[count];
                    PoolElement element = pool.Spawn<PoolElement>(cellData.CellType, cellData.ElementType, _cellComponents[count].transform);
                    _cellComponents[count].DespawnJar();
                    _cellComponents[count].Initialize(cellData, element);
                    if (_cellComponents[count].JarElement)
                    {
                        // As in CellComponent, these casts require a NightModeCellElement.
                        var cell = (CellElement)_cellComponents[count].JarElement;
                        LayerManger.SetLayer(cell.Image, Queue.TRSPRNT_P200);
                        var night = (NightModeCellElement)cell;
                        if (night.NightFrame)
                        {
                            LayerManger.SetLayer(night.NightFrame, Queue.TRSPRNT_P200.GetHashCode() + 5);
                        }
                    }
                    count++;
                }
            }
            // The pivot is moved after the cells are filled, shifting the whole shape inside its
            // frame by the config's offset.
            _pivotRectTransform.anchoredPosition = shape.Offset;
        }
    }
}
