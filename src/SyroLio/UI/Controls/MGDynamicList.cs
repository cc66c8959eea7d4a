/*
 * Shows a long list by keeping only a small pool of row objects alive, taken from a controller by
 * row index and placed in a DynamicScrollRectPageNavigator. When the navigator reports a new row,
 * or data is invalidated, a redraw is flagged and carried out in Update. There the row count is
 * refreshed, rows from the current index onward are requested and shown, and leftover pooled rows
 * are hidden. The queue is then trimmed to the pool size and the navigator's padding updated.
 * MoveToPage first measures every row up to the target so the jump uses real sizes.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.Log;
using UnityEngine;

namespace SyroLio.UI.Controls
{
    public class MGDynamicList : MGComponent
    {
        /// <summary>
        /// Pool of row objects in the order they were last queued; trimming removes from the front.
        /// </summary>
        private readonly Queue<MGMonoBehaviour> _rows;
        
        [SerializeField] protected DynamicScrollRectPageNavigator _scrollableArea;
        /// <summary>
        /// Row index at the last redraw, compared with the navigator's row to decide on a redraw.
        /// </summary>
        [SerializeField] private int _currentIndex;

        internal bool _needToRedraw;
        internal bool _needToCalculateDimensions;
        [SerializeField] private int _rowsOnScreen = 3;
        
        private int _poolSize;
        private IMGDynamicListController _listController;
        public System.Action DimensionsCalculated;
        public Action Redrawed;

        public MGDynamicList()
        {
            _rows = new Queue<MGMonoBehaviour>();
        }

        public IMGDynamicListController ListController
        {
            get { return _listController; }
            set
            {
                // Only a different controller invalidates; assigning the same one again does
                // nothing.
                if (_listController != value)
                {
                    _listController = value;
                    InvalidateData();
                }
            }
        }

        public DynamicScrollRectPageNavigator Scroll
        {
            get { return _scrollableArea; }
        }

        public IEnumerable<MGMonoBehaviour> RowList { get { return _rows; } }

        public int CurrentPage
        {
            get { return _currentIndex; }
        }

        public int RowsOnScreen
        {
            get { return _rowsOnScreen; }
        }

        public void Redraw()
        {
            _needToRedraw = true;
        }

        protected override void OnStart()
        {
            base.OnStart();
            _scrollableArea.Changed += OnScroll;
        }

        private void CalculateDimensions()
        {
            _scrollableArea.TotalPages = ListController.GetListRowCount();
            // Rows kept alive: rows on screen plus three, capped by the row count; 20 rows with 3
            // on screen give 6, while 4 rows give 4.
            _poolSize = Math.Min(_scrollableArea.TotalPages, _rowsOnScreen + 3);
            DimensionsCalculated.SafeInvoke();
        }

        private void OnScroll(DynamicScrollRectPageNavigator scrollableArea)
        {
            if (CalculateCurrentIndex() != _currentIndex)
            {
                _needToRedraw = true;
            }
        }

        private int CalculateCurrentIndex()
        {
            return _scrollableArea.PageNumber;
        }

        private void ForceUpdateSizesToPage(int page)
        {
            CalculateDimensions();

            // Requests every row from 0 up to page plus the pool size, so sizes before the target
            // are measured; page 5 with a pool of 6 requests rows 0 to 10. The queue can then hold
            // more than the pool until a redraw trims it.
            int endRange = Mathf.Min(ListController.GetListRowCount(), page + _poolSize);

            int rowsProcessed = 0;
            List<MonoBehaviour> rows = new List<MonoBehaviour>();
            for (int i = 0; i < endRange; i++)
            {
                MGMonoBehaviour rowController = ListController.GetListRow(this, i);
                _scrollableArea.AddPageObjectToScoll(i, rowController);
                rowController.gameObject.SetActive(true);
                rows.Add(rowController);
                rowsProcessed++;
            }

            while (rowsProcessed < _poolSize)
            {
                rowsProcessed++;
                MonoBehaviour rowController = DequeueFromRows();
                rowController.gameObject.SetActive(false);
                rows.Add(rowController);
            }

            foreach (MGMonoBehaviour row in rows)
            {
                _rows.Enqueue(row);
            }
        }

        private void Update()
        {
            if (_needToRedraw && ListController != null)
            {
                // A redraw also recalculates dimensions when the controller's row count differs
                // from the navigator's.
                _needToCalculateDimensions = _needToCalculateDimensions || !(_scrollableArea.TotalPages == ListController.GetListRowCount());
            }

            // Done before drawing so TotalPages and _poolSize are current for the rows requested
            // below.
            if (_needToCalculateDimensions)
            {
                _needToCalculateDimensions = false;
                CalculateDimensions();
            }

            if (_needToRedraw)
            {
                _needToRedraw = false;

                if (ListController == null)
                {
                    // The redraw flag is already cleared, so nothing is retried until it is set
                    // again.
                    MonoLog.Log(MonoLogChannel.UI, "Controller for list does not assigned");
                    return;
                }

                int currentIndex = CalculateCurrentIndex();
                _currentIndex = currentIndex;
                // With zero rows the navigator's clamp to 0..-1 yields -1, so no rows are
                // requested.
                if (currentIndex >= 0)
                {
                    int endRange = Mathf.Min(ListController.GetListRowCount(), currentIndex + _poolSize);

                    int rowsProcessed = 0;
                    List<MonoBehaviour> rows = new List<MonoBehaviour>();
                    for (int i = currentIndex; i < endRange; i++)
                    {
                        MGMonoBehaviour rowController = ListController.GetListRow(this, i);
                        _scrollableArea.AddPageObjectToScoll(i, rowController);
                        rowController.gameObject.SetActive(true);
                        rows.Add(rowController);
                        rowsProcessed++;
                    }

                    // Remaining pool slots are filled by taking rows from the front of the queue
                    // and hiding them, then all rows are queued back at the end.
                    while (rowsProcessed < _poolSize)
                    {
                        rowsProcessed++;
                        MonoBehaviour rowController = DequeueRow();
                        if (rowController != null)
                        {
                            rowController.gameObject.SetActive(false);
                            rows.Add(rowController);
                        }
                    }

                    foreach (MGMonoBehaviour row in rows)
                    {
                        _rows.Enqueue(row);
                    }
                }

                while (_rows.Count > _poolSize)
                {
                    int excessRowsCount = _rows.Count - _poolSize;
                    while (excessRowsCount-- > 0)
                    {
                        Destroy(DequeueFromRows().gameObject);
                    }

                }

                // Shifts the present rows to the current row's place in the full list.
                _scrollableArea.UpdateOffset();
                Redrawed.SafeInvoke();
            }
        }

        public MonoBehaviour DequeueRow()
        {
            // Returns null instead of throwing when the pool is empty.
            return _rows.Count > 0 ? DequeueFromRows() : null;
        }

        public void MoveToPage(int page)
        {
            ForceUpdateSizesToPage(page);
            // The navigator takes page as one-based, so page 1 is the first row.
            Scroll.MoveToPage(page);
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            // Only the references are dropped; the row objects are not destroyed here.
            _rows.Clear();
            _scrollableArea.Changed -= OnScroll;
        }

        public void InvalidateData()
        {
            if (ListController != null)
            {
                _needToRedraw = true;
                _needToCalculateDimensions = true;
                // The content length is refreshed at once with the current row count; the rest
                // waits for Update.
                _scrollableArea.CalculateDimensions();
            }
        }

        public void InvalidateDataNow()
        {
            InvalidateData();
            // Runs the pending work within this call instead of waiting for the next frame.
            Update();
        }

        private MonoBehaviour DequeueFromRows()
        {
            return _rows.Dequeue();
        }
    }
}
