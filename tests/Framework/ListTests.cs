/*
 * Tests for the dynamic list control, which asks a controller for a row count and for each row,
 * keeps a pool of row objects and estimates the content size from the rows it has measured.
 * RowSource plays the controller. It first takes a recycled row from the list and builds a new one
 * with a LayoutElement only when the list has none, so Made counts the rows actually created.
 * MakeList loads the list prefab, gives it a content with a vertical layout, sets the view size,
 * attaches the controller and runs one frame so the first rows are built.
 */
using System.Linq;
using SyroLio.Core;
using SyroLio.UI.Controls;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace FourCrush.Tests.Framework
{
    // Recycles the list's rows, as a list's caller does, and makes new ones only when none is left.
    public sealed class RowSource : IMGDynamicListController
    {
        public int[] Sizes;
        public int Made;

        public int GetListRowCount() => Sizes.Length;

        public MGMonoBehaviour GetListRow(MGDynamicList list, int index)
        {
            // A null from the queue means the pool is empty and a new row must be made.
            var row = (MGMonoBehaviour)list.DequeueRow();
            if (row == null)
            {
                Made++;
                row = new GameObject().AddComponent<MGMonoBehaviour>();
                row.gameObject.AddComponent<LayoutElement>();
            }
            row.name = "row" + index;
            var layout = row.GetComponent<LayoutElement>();
            // Each row is sized from Sizes in both directions, so the same rows serve the vertical
            // and the horizontal tests.
            layout.preferredHeight = layout.preferredWidth = Sizes[index];
            return row;
        }
    }

    public sealed class ListTests : EngineTest
    {
        /// <summary>
        /// Row 1 is smaller than the rest, so 80 becomes the smallest measured size, which is used
        /// for rows not yet measured.
        /// </summary>
        private static readonly int[] Sizes = { 100, 80, 100, 100, 100, 100, 100, 100 };

        // A list from its prefab, with a content whose layout has the given spacing and top padding.
        private static MGDynamicList MakeList(int[] sizes, float spacing, int padding, float viewHeight, RowSource rows = null)
        {
            var list = Object.Instantiate(Resources.Load<MGDynamicList>("Fw/List"));
            var content = new GameObject("content");
            // The content must sit under the scroll's transform and be assigned to the ScrollRect,
            // which moves it.
            content.transform.SetParent(list.Scroll.transform);
            var layout = content.AddComponent<VerticalLayoutGroup>();
            layout.spacing = spacing;
            layout.padding.top = padding;
            list.Scroll.GetComponent<ScrollRect>().content = (RectTransform)content.transform;
            ((RectTransform)list.Scroll.transform).sizeDelta = new Vector2(100, viewHeight);
            // When rows is passed, sizes is ignored; the tests pass it when they need Made.
            list.ListController = rows ?? new RowSource { Sizes = sizes };
            Engine.Frame();
            return list;
        }

        /// <summary>
        /// With a 300-high view and rows of 100, the test expects 6 rows to be made for 20 items
        /// and only 4 for 4 items; the content height is count * 100 either way.
        /// </summary>
        [Theory]
        [InlineData(20, 6)] // three on screen and three more
        [InlineData(4, 4)]
        public void ListBuildsAPoolOfRowsFromTheController(int count, int pool)
        {
            var rows = new RowSource { Sizes = Enumerable.Repeat(100, count).ToArray() };
            var list = MakeList(null, 0, 0, 300, rows);
            Assert.Equal(pool, rows.Made);
            Assert.Equal(Enumerable.Range(0, pool).Select(i => "row" + i), list.RowList.Select(r => r.name));
            Assert.Equal(count * 100, list.Scroll.Size.y);
        }

        [Fact]
        public void ScrollingToAnotherRowRedrawsFromItAndPadsTheRowsAbove()
        {
            var list = MakeList(Sizes, 10, 20, 300);
            // rows 6 and 7 are not measured yet: each counts as the smallest so far, 80
            Assert.Equal(100 + 80 + 4 * 100 + 2 * 80 + 7 * 10 + 20 + 10, list.Scroll.Size.y);
            var scroll = list.Scroll.GetComponent<ScrollRect>();
            // Row 0 plus its gap is 110 and row 1 plus its gap is 90; after the padding of 20 and
            // 1 more, row 2 is the first row in view.
            scroll.content.anchoredPosition = new Vector2(0, 20 + 110 + 90 + 1);
            // Setting the position does not raise the event, so the handler is invoked by hand;
            // the page number changes at once, but the redraw waits for the next frame.
            scroll.onValueChanged.Invoke(Vector2.zero);
            Assert.Equal(2, list.Scroll.PageNumber);
            Engine.Frame();
            Assert.Equal(2, list.CurrentPage);
            Assert.Equal(new[] { "row2", "row3", "row4", "row5", "row6", "row7" }, list.RowList.Select(r => r.name));
            // After the redraw, the rows above row 2 are replaced by padding: their 110 + 90 plus
            // the original 20.
            Assert.Equal(110 + 90 + 20, scroll.content.GetComponent<VerticalLayoutGroup>().padding.top);
        }

        [Theory]
        [InlineData(100, 200, 2, true)] // rows 0 and 1, each with the spacing after it: row 2 starts there
        [InlineData(800, 50, 0, true)]  // no further than the end: 850 - 800, inside row 0
        [InlineData(100, -200, 2, false)] // a horizontal content moves left
        public void MoveToPageScrollsPastTheRowsBeforeIt(float view, float position, int row, bool vertical)
        {
            var list = MakeList(Sizes, 10, 0, view);
            var content = list.Scroll.GetComponent<ScrollRect>().content;
            list.Scroll.GetComponent<ScrollRect>().vertical = vertical;
            // Page 3 is asked for, but the list reports the row it actually scrolled to, which is
            // row 2 in the first and third cases and row 0 in the second.
            list.MoveToPage(3);
            Assert.Equal(position, vertical ? content.anchoredPosition.y : content.anchoredPosition.x);
            Assert.Equal(row, list.Scroll.PageNumber);
            // CurrentPage catches up with the scroll's PageNumber only after a frame.
            Engine.Frame();
            Assert.Equal(row, list.CurrentPage);
        }
    }
}
