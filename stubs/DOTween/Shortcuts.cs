// Stand-in for DOTween's shortcut extensions (Transform, SpriteRenderer and UI modules).
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener To(Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
            => new Tweener { target = target, get = get, set = set, end = end, duration = duration };
        static Vector3 V(float x) => new Vector3(x, 0, 0);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) => To(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration) => To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => To(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration) => t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration) => To(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);

        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Quaternion q = Quaternion.identity;
            var tw = To(t, () => { q = t.localRotation; return t.localEulerAngles; }, v => t.localEulerAngles = v, Vector3.zero, duration);
            tw.restore = () => t.localRotation = q;
            tw.wave = p =>
            {
                float s = MathF.Sin(p * MathF.PI * Math.Max(1, vibrato));
                return punch * ((s < 0 ? s * Mathf.Clamp01(elasticity) : s) * (1 - p));
            };
            return tw;
        }

        /// <summary>
        /// The shake follows fixed sine waves with no random numbers, unlike DOTween, whose shake
        /// picks random directions; randomness here only changes the wave frequencies.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            var tw = To(t, () => t.localPosition, v => t.localPosition = v, Vector3.zero, duration);
            float k = MathF.PI * Math.Max(1, vibrato), r = 1 + Math.Clamp(randomness, 0, 180) / 360;
            tw.wave = p => Vector3.Scale(strength, new Vector3(MathF.Sin(p * k), MathF.Sin(p * k * r), MathF.Sin(p * k / r))) * (1 - p);
            return tw;
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
            => To(r, () => V(r.color.a), v => { var c = r.color; c.a = v.x; r.color = c; }, V(endValue), duration);
        public static Tweener DOFade(this Graphic g, float endValue, float duration)
            => To(g, () => V(g.color.a), v => { var c = g.color; c.a = v.x; g.color = c; }, V(endValue), duration);
        public static Tweener DOFillAmount(this Image i, float endValue, float duration)
            => To(i, () => V(i.fillAmount), v => i.fillAmount = v.x, V(Mathf.Clamp01(endValue)), duration);
        public static Tweener DOAnchorPos(this RectTransform r, Vector2 endValue, float duration)
            => To(r, () => new Vector3(r.anchoredPosition.x, r.anchoredPosition.y, 0), v => r.anchoredPosition = new Vector2(v.x, v.y), new Vector3(endValue.x, endValue.y, 0), duration);
    }
}
