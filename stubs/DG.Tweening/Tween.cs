// Stand-in for DOTween: tweens run over game time on a hidden runner, interpolate linearly and end exactly at their target.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    public abstract class Tween
    {
        internal TweenCallback onComplete;
        internal bool isPaused;
    }

    public sealed class Tweener : Tween
    {
        // startup reads the start value when the tween first runs and gives back the setter for progress 0..1.
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            HiddenRunner.Run(Run(target, duration, startup));
        }

        /// <summary>
        /// Progress is linear in elapsed time, with no easing; DOTween eases by default (OutQuad
        /// unless its settings change it), so motion here follows a different curve but ends at the
        /// same value.
        /// </summary>
        private IEnumerator Run(UnityEngine.Object target, float duration, Func<Action<float>> startup)
        {
            Action<float> apply = null;
            float elapsed = 0;
            while (true)
            {
                yield return null;
                if (target == null)
                {
                    yield break;
                }
                if (isPaused)
                {
                    continue;
                }
                apply = apply ?? startup();
                elapsed += Engine.FrameTime;
                float t = duration > 0 ? elapsed / duration : 1;
                apply(t);
                if (t >= 1)
                {
                    onComplete?.Invoke();
                    yield break;
                }
            }
        }
    }

    public static class TweenExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.isPaused = true;
            }
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.x;
                return t => target.localPosition = new Vector3(Lerp(from, endValue, t), target.localPosition.y, target.localPosition.z);
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.localPosition.y;
                return t => target.localPosition = new Vector3(target.localPosition.x, Lerp(from, endValue, t), target.localPosition.z);
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = Lerp(from, new Vector3(endValue, endValue, endValue), t);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.rotation.eulerAngles;
                Vector3 to = RotationEnd(from, endValue, mode);
                return t => target.rotation = Quaternion.Euler(t >= 1 ? endValue : Lerp(from, to, t));
            });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 from = target.localRotation.eulerAngles;
                Vector3 to = RotationEnd(from, endValue, RotateMode.Fast);
                return t => target.localRotation = Quaternion.Euler(t >= 1 ? endValue : Lerp(from, to, t));
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return t => target.anchoredPosition = Lerp(from, endValue, t);
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 from = target.sizeDelta;
                return t => target.sizeDelta = Lerp(from, endValue, t);
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color from = target.color;
                return t => target.color = new Color(Lerp(from.r, endValue.r, t), Lerp(from.g, endValue.g, t), Lerp(from.b, endValue.b, t), Lerp(from.a, endValue.a, t));
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float from = target.color.a;
                return t => target.color = new Color(target.color.r, target.color.g, target.color.b, Lerp(from, endValue, t));
            });
        }

        private static float Lerp(float from, float to, float t) => t >= 1 ? to : from + (to - from) * t;

        private static Vector3 Lerp(Vector3 from, Vector3 to, float t) => new Vector3(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t));

        // Fast turns the shorter way round on each axis; FastBeyond360 turns the whole way.
        private static Vector3 RotationEnd(Vector3 from, Vector3 end, RotateMode mode)
        {
            if (mode == RotateMode.FastBeyond360)
            {
                return end;
            }
            Vector3 delta = end - from;
            return from + new Vector3(Shortest(delta.x), Shortest(delta.y), Shortest(delta.z));
        }

        private static float Shortest(float angle) => ((angle % 360 + 540) % 360) - 180;
    }
}
