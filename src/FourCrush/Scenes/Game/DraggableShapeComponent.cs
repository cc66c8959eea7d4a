/*
 * Adds drag handling to a shape. Beginning a drag raises DragStarted with the anchored position,
 * switches the grid to field-sized cells and sets the drag flag. OnDrag only records pointer data,
 * and Update moves the shape each frame. Ending the drag raises DragEnded, snaps back to the
 * position saved in OnStart and restores the default cell size.
 */
using System;
using SyroLio.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace FourCrush.Scenes.Game
{
    public class DraggableShapeComponent : ShapeComponent, IDragHandler, IBeginDragHandler, IEndDragHandler
    {
        public event Action<Vector2> DragStarted;
        public event Action<RectTransform> Dragged;
        public event Action<RectTransform> DragEnded;
        private PointerEventData _eventData;
        private bool _isDrag;

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (DragStarted != null)
            {
                DragStarted(_rectTransform.anchoredPosition);
            }

            _grid.cellSize = GameSettings.SHAPE_SIZE_FIELD;
            _isDrag = true;
        }

        public void OnDrag(PointerEventData eventData)
        {
            // Only the latest pointer data is kept; the actual movement happens once per frame in
            // Update.
            _eventData = eventData;
        }

        private void Update()
        {
            if (_isDrag)
            {
                // Projects the pointer's screen position onto the shape's rect plane. Frames where
                // the projection fails leave the shape where it is.
                if (RectTransformUtility.ScreenPointToWorldPointInRectangle(_rectTransform, _eventData.position,
                    _eventData.pressEventCamera, out var globalMousePos))
                {
                    // Places the shape 25 world units above the pointer, and listeners get the
                    // updated rect.
                    transform.position = globalMousePos + Vector3.up * 25f;
                    if (Dragged != null)
                    {
                        Dragged(_rectTransform);
                    }
                }
            }
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // DragEnded fires before the reset below, so listeners see the drop position rather
            // than the home position.
            if (DragEnded != null)
            {
                DragEnded(_rectTransform);
            }

            _rectTransform.anchoredPosition3D = _initialPosition;
            _grid.cellSize = GameSettings.SHAPE_SIZE_DEFAULT;
            _isDrag = false;
        }
    }
}
