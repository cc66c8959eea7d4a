/*
 * Reads a RectTransform's laid-out width and height from its rect, not from sizeDelta.
 */
using UnityEngine;

namespace SyroLio.Extentions
{
    public static class RectTransformExtentions
    {
        public static Vector2 GetSize(this RectTransform rectTransform)
        {
            var rect = rectTransform.rect;
            return new Vector2(rect.width, rect.height);
        }
    }
}
