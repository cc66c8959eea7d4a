// Stand-in for Unity UI's layout and scrolling: GridLayoutGroup, VerticalLayoutGroup, LayoutElement, ScrollRect (and the RectOffset padding).
using UnityEngine.Events;

namespace UnityEngine
{
    public class RectOffset
    {
        public int top { get; set; }
    }
}

namespace UnityEngine.UI
{
    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float preferredWidth { get; set; } = -1;

        public float preferredHeight { get; set; } = -1;
    }

    public class VerticalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding { get; set; } = new RectOffset();

        public float spacing { get; set; }

        public TextAnchor childAlignment { get; set; }

        public bool childForceExpandWidth { get; set; }

        public bool childForceExpandHeight { get; set; }

        // Stacks the active children downwards from the top padding, each as tall as its preferred height.
        public void SetLayoutVertical()
        {
            // Unlike Unity's, this only sets each child's y position: childAlignment, the
            // childForceExpand flags and widths are ignored, and no child is resized.
            float y = padding.top;
            foreach (RectTransform child in transform._children)
            {
                if (!child.gameObject.activeSelf)
                {
                    continue;
                }
                var element = child.GetComponent<LayoutElement>();
                float height = element != null && element.preferredHeight >= 0 ? element.preferredHeight : child.sizeDelta.y;
                child.anchoredPosition = new Vector2(child.anchoredPosition.x, -y - height * (1 - child.pivot.y));
                y += height + spacing;
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }

        public bool vertical { get; set; } = true;

        public Vector2 velocity { get; set; }

        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public void StopMovement()
        {
            velocity = Vector2.zero;
        }

        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }
    }
}
