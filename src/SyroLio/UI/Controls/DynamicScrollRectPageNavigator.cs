/*
 * Keeps a ScrollRect's content sized and positioned for a list of rows of varying size, where only
 * some rows exist as children at a time. Row sizes are measured as rows are added and kept in
 * _pageSizes. Those sizes set the content length, the top padding of a vertical layout group that
 * shifts the present rows into place, and the current row index read from the scroll position.
 * After a drag ends, slow inertia is held at a minimum speed until the scroll crosses into another
 * row, then stopped. TotalPages must be set before rows are added, since sizes are indexed by row.
 */
using System;
using System.Collections.Generic;
using SyroLio.Core;
using SyroLio.Extentions;
using SyroLio.Log;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SyroLio.UI.Controls
{
    [RequireComponent(typeof (ScrollRect))]
    public sealed class DynamicScrollRectPageNavigator : MGComponent, IBeginDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Lowest speed, summed over both axes, that coasting after a drag is held at until it
        /// reaches another row.
        /// </summary>
        private const float kMinVelocity = 500f;
        /// <summary>
        /// Space before the first row; its y is made equal to the layout group's top padding at
        /// start.
        /// </summary>
        [SerializeField] private Vector2 _contentOffset;
        [SerializeField] private bool _isUsePagePositioning = true;

        private ScrollRect _area;
        private VerticalLayoutGroup _verticalLayoutGroup;

        private int _totalPages;
        /// <summary>
        /// Measured size of each row on the scroll axis, 0 while not yet measured; the list only
        /// grows.
        /// </summary>
        private List<int> _pageSizes;
        /// <summary>
        /// PageNumber as of the previous value-changed callback, used to detect crossing into
        /// another row.
        /// </summary>
        private int _previousScrollPageNumber;
        /// <summary>
        /// Set when a drag ends and cleared once the coasting scroll reaches another row.
        /// </summary>
        private bool _isNeedToStop;

        public DynamicScrollRectPageNavigator()
        {
            _pageSizes = new List<int>();
        }

        public event Action<DynamicScrollRectPageNavigator> Changed;
        public event Action<DynamicScrollRectPageNavigator> NavigateFinish;
        public event Action<DynamicScrollRectPageNavigator> NavigateStart;
        public event Action DimensionsCalculated; 

        private ScrollRect Area
        {
            get
            {
                if (null == _area)
                {
                    _area = GetComponent<ScrollRect>();
                }
                return _area;
            }
        }

        /// <summary>
        /// Found on the content or else added, with heights not forced to expand so each row keeps
        /// its preferred height.
        /// </summary>
        private VerticalLayoutGroup VerticalLayoutGroup
        {
            get
            {
                if (null == _verticalLayoutGroup)
                {
                    _verticalLayoutGroup = Area.content.GetComponent<VerticalLayoutGroup>();
                }
                if (null == _verticalLayoutGroup)
                {
                    _verticalLayoutGroup = Area.content.gameObject.AddComponent<VerticalLayoutGroup>();
                    _verticalLayoutGroup.childAlignment = TextAnchor.UpperLeft;
                    _verticalLayoutGroup.childForceExpandWidth = true;
                    _verticalLayoutGroup.childForceExpandHeight = false;
                }
                return _verticalLayoutGroup;
            }
        }

        /// <summary>
        /// Zero-based index of the row at the scroll position, recomputed by UpdatePageNumber.
        /// </summary>
        public int PageNumber { get; private set; }

        public int TotalPages
        {
            get { return _totalPages; }
            // Pads _pageSizes with unmeasured zeros but never removes entries, so a lower count
            // keeps earlier sizes; dimensions are recalculated only when the count changes.
            set
            {
                while (_pageSizes.Count < value)
                {
                    _pageSizes.Add(0);
                }
                if (_totalPages != value)
                {
                    _totalPages = value;
                    CalculateDimensions();
                }
            }
        }

        public Vector2 ContentOffset
        {
            get { return _contentOffset; }
            set
            {
                _contentOffset = value;
                CalculateDimensions();
            }
        }

        protected override void OnStart()
        {
            base.OnStart();
            // A padding already set on the layout group wins over the serialized offset; otherwise
            // the offset is written into the padding, so both agree from here on.
            if (VerticalLayoutGroup.padding.top != 0)
            {
                _contentOffset.y = VerticalLayoutGroup.padding.top;
            }
            else
            {
                VerticalLayoutGroup.padding.top = (int) _contentOffset.y;
            }
            Area.onValueChanged.AddListener(OnValueChanged);
            CalculateDimensions();
        }

        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();
            Area.onValueChanged.RemoveAllListeners();
        }

        public void UpdateOffset()
        {
            // Pushes the present rows down by the sizes of all rows before PageNumber, each with
            // its spacing, so the first present row lands where it would sit in the full list.
            // Sizes 100,80, spacing 10 and PageNumber 2 give 200 plus the offset.
            int padding = 0;
            for (int i = 1; i <= PageNumber; i++)
            {
                padding += _pageSizes[i - 1] + (int) VerticalLayoutGroup.spacing;
            }
            VerticalLayoutGroup.padding.top = padding + (int) ContentOffset.y;
            VerticalLayoutGroup.SetLayoutVertical();
        }

        public Vector2 Size
        {
            get { return Area.content.sizeDelta; }
            set { Area.content.sizeDelta = value; }
        }

        private void OnValueChanged(Vector2 position)
        {
            UpdatePageNumber();

            // Only coasting that follows a drag is shaped; dragging itself never sets the flag.
            if (_isUsePagePositioning && _isNeedToStop)
            {
                if (_isNeedToStop)
                {
                    // Velocity (0,-200) sums to 200, so it becomes (0,-500); an axis at 0 stays 0
                    // because Math.Sign gives 0 for it.
                    if (Mathf.Abs(Area.velocity.x + Area.velocity.y) < kMinVelocity)
                    {
                        float speed = Mathf.Abs(Area.velocity.x + Area.velocity.y);
                        Area.velocity = new Vector2(Math.Max(kMinVelocity, speed)*Math.Sign(Area.velocity.x), Math.Max(kMinVelocity, speed)*Math.Sign(Area.velocity.y));
                        // Once the scroll has moved into a different row since the previous
                        // callback, the movement stops there.
                        if (_previousScrollPageNumber != PageNumber)
                        {
                            Area.StopMovement();
                            _isNeedToStop = false;
                        }
                    }
                }         
            }

            _previousScrollPageNumber = PageNumber;
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            NavigateStart.SafeInvoke(this);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _isNeedToStop = true;
            NavigateFinish.SafeInvoke(this);
        }

        /// <summary>
        /// Sets the content length on the scroll axis to all rows plus the leading offset and one
        /// trailing spacing; the other axis is left as it is.
        /// </summary>
        public void CalculateDimensions()
        {
            if (Area.vertical)
            {
                Area.content.sizeDelta = new Vector2(Area.content.sizeDelta.x, TotalPageSize + ContentOffset.y + VerticalLayoutGroup.spacing);
            }
            else
            {
                Area.content.sizeDelta = new Vector2(TotalPageSize + ContentOffset.x + VerticalLayoutGroup.spacing, Area.content.sizeDelta.y);
            }

            DimensionsCalculated.SafeInvoke();
        }

        private int TotalPageSize
        {
            get
            {
                // Unmeasured rows after a measured one count at the smallest size measured so far,
                // those before any measurement at 0; spacing goes between rows only. Sizes
                // 0,100,0,80 with spacing 10 give 0+10+100+10+100+10+80 = 310.
                int sum = 0;
                int minSize = int.MaxValue;
                for (int i = 0; i < TotalPages; i++)
                {
                    if (_pageSizes[i] != 0)
                    {
                        minSize = Math.Min(minSize, _pageSizes[i]);
                    }
                    if (_pageSizes[i] == 0 && minSize != int.MaxValue)
                    {
                        sum+= minSize;
                    }
                    else
                    {
                        sum += _pageSizes[i];
                    }

                    if (i != TotalPages - 1)
                    {
                        sum += (int) VerticalLayoutGroup.spacing;
                    }
                }
                return sum;
            }
        }

        /// <summary>
        /// Content position on the scroll axis measured from the leading offset; the setter applies
        /// the inverse.
        /// </summary>
        private float ScrollPosition
        {
            get
            {
                if (Area.vertical)
                {
                    return Area.content.anchoredPosition.y - ContentOffset.y;
                }
                return Area.content.anchoredPosition.x - ContentOffset.x;
            }
            set
            {
                if (Area.vertical)
                {
                    Area.content.anchoredPosition = new Vector2(Area.content.anchoredPosition.x, value + ContentOffset.y);
                }
                else
                {
                    Area.content.anchoredPosition = new Vector2(value + ContentOffset.x, Area.content.anchoredPosition.y);
                }
            }
        }

        private void UpdatePageNumber()
        {
            int previousPageNumber = PageNumber;
            // A horizontal content moves left as it scrolls forward, so its position is negated.
            float scrollPos = Area.vertical ? ScrollPosition : -ScrollPosition;
            PageNumber = 0;
            // Subtracts each row plus spacing until the position is used up, which leaves
            // PageNumber one past the row holding it; a row's start counts as that row. Sizes 100,
            // spacing 10, position 150 give 40, then -70, so PageNumber is 2 and becomes 1 below;
            // position 110 gives 0, then -110, so row 1 too. A position under 0 gives -1, which
            // the clamp raises to 0.
            while (scrollPos >= 0 && PageNumber < _pageSizes.Count)
            {
                scrollPos -= _pageSizes[PageNumber++] + VerticalLayoutGroup.spacing;
            }
            PageNumber--;
            PageNumber = Mathf.Clamp(PageNumber, 0, TotalPages - 1);

            if (previousPageNumber != PageNumber)
            {
                Changed.SafeInvoke(this);
            }
        }

        internal void AddPageObjectToScoll(int pageNumber, MGMonoBehaviour row)
        {
            // Reparented without keeping its world position, so the layout group places the row.
            row.CachedTransform.SetParent(Area.content, false);
            int currentPageSize = ProcessLayoutElement(row);
            // pageNumber must be below the TotalPages set earlier, as _pageSizes is indexed
            // directly; the content is resized only when a row's measured size changes.
            if (_pageSizes[pageNumber] != currentPageSize)
            {
                _pageSizes[pageNumber] = currentPageSize;
                CalculateDimensions();
            }
        }

        private int ProcessLayoutElement(MGMonoBehaviour row)
        {
            LayoutElement layout = row.GetComponent<LayoutElement>();
            if (null == layout)
            {
                // A row without a LayoutElement cannot be measured and stops here with an
                // exception.
                throw new NotImplementedException(string.Format("Add LayoutElement with size to component {0}", row.GetType()));
            }
            float size = Area.vertical ? layout.preferredHeight : layout.preferredWidth;
            // A preferred height of 79.6 is stored as 80.
            return Mathf.RoundToInt(size);
        }

        internal void MoveToPage(int pageNumber)
        {
            // The argument is one-based: page 1 is row 0.
            // PageNumber is left to UpdatePageNumber below, so Changed fires for the new row.
            int page = Mathf.Clamp(pageNumber-1, 0, TotalPages - 1);
            int multiplier = Area.vertical ? 1 : -1;
            int offset = 0;
            for (int i = 0; i < page; i++)
            {
                // Each row before the target adds its size and the spacing after it, as the rows
                // are laid out. Sizes 100,80 with spacing 10 to page 3 give 200.
                offset += _pageSizes[i] * multiplier;
                offset += (int) VerticalLayoutGroup.spacing*multiplier;
            }

            Vector2 size = GetComponent<RectTransform>().GetSize();
            float viewSize = Area.vertical ? size.y : size.x;
            // Capped so the view does not pass the end of the content, on the scroll axis.
            ScrollPosition = multiplier * Math.Min(offset * multiplier, Mathf.RoundToInt(TotalPageSize - viewSize));

            UpdatePageNumber();
        }
    }
}
