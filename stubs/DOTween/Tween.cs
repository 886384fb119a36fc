// Stand-in for DOTween (DG.Tweening): tweens driven by the engine stand-in's frame step.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InExpo, OutExpo, InOutExpo, InBack, OutBack, InOutBack, InBounce, OutBounce, InElastic, OutElastic }
    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, waited, position, slot;
        internal int loops = 1, lastLoop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool unscaled, playing = true, killed, started, done, rewound;
        internal Sequence parent;
        internal TweenCallback onComplete;

        internal Tween() { DOTween.Add(this); }

        bool Infinite => loops < 0 && parent == null && duration > 0;
        internal float Full => Infinite ? float.PositiveInfinity : duration * Math.Max(1, loops);
        internal bool Gone => target is Object o && o == null;

        public void Kill(bool complete = false)
        {
            if (killed || parent != null) return;
            killed = true;
            if (complete && !Infinite) Goto(Full);
        }
        public bool IsActive() => !killed;
        public bool IsPlaying() => !killed && playing;
        public float Duration(bool includeLoops = true) => includeLoops ? Full : duration;

        internal void Tick(float dt)
        {
            if (Gone) { killed = true; return; }
            if (waited < delay) { waited += dt; if (waited < delay) return; dt = waited - delay; }
            position = Math.Min(position + dt, Full);
            Goto(position);
            if (position >= Full) killed = true;
        }

        internal void Goto(float t)
        {
            bool end = t >= Full;
            if (done && end) return;
            if (!started) { started = true; Startup(); }
            rewound = false;
            int loop = 0; float pos = duration;
            if (duration > 0 && !end) { loop = (int)(t / duration); pos = t - loop * duration; }
            else if (duration > 0) loop = Math.Max(1, loops) - 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) pos = duration - pos;
            Render(pos, loop);
            lastLoop = loop;
            if (end) { done = true; onComplete?.Invoke(); }
        }

        internal void Rewind()
        {
            done = false; lastLoop = 0;
            if (started && !rewound) { rewound = true; ToStart(); }
        }

        internal virtual void Startup() { }
        internal abstract void Render(float pos, int loop);
        internal abstract void ToStart();
    }

    public class Tweener : Tween
    {
        internal Func<Vector3> get;
        internal Action<Vector3> set;
        internal Vector3 start, end;
        internal Func<float, Vector3> wave;
        internal Action restore;

        internal override void Startup() { if (get != null && !Gone) start = get(); }
        internal override void ToStart() => Render(0, 0);
        internal override void Render(float pos, int loop)
        {
            if (set == null || Gone) return;
            float p = duration > 0 ? pos / duration : 1;
            if (wave != null)
            {
                if (p < 1) set(start + wave(p));
                else if (restore != null) restore(); else set(start);
                return;
            }
            Vector3 d = end - start;
            Vector3 v = p >= 1 ? end : p <= 0 ? start : start + d * Eases.Eval(ease, p);
            set(loopType == LoopType.Incremental && loop > 0 ? v + d * loop : v);
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> items = new List<Tween>();
        float lastStart;

        internal Sequence() { ease = Ease.Linear; }

        Sequence Put(float at, Tween t)
        {
            if (t == null || t.parent != null || t == this) return this;
            DOTween.tweens.Remove(t);
            t.parent = this; t.slot = at; items.Add(t);
            duration = Math.Max(duration, at + t.delay + t.Full);
            return this;
        }
        public Sequence Append(Tween t) { lastStart = duration; return Put(duration, t); }
        public Sequence Join(Tween t) => Put(lastStart, t);
        public Sequence Insert(float atPosition, Tween t) => Put(atPosition, t);
        public Sequence AppendInterval(float interval) { duration += interval; return this; }
        public Sequence AppendCallback(TweenCallback callback) => Put(duration, new Tweener { onComplete = callback });

        internal override void ToStart() { for (int i = items.Count - 1; i >= 0; i--) items[i].Rewind(); }
        internal override void Render(float pos, int loop)
        {
            if (loop != lastLoop && loopType != LoopType.Yoyo) { Seek(duration); ToStart(); }
            Seek(duration > 0 ? Eases.Eval(ease, pos / duration) * duration : 0);
        }
        void Seek(float pos)
        {
            for (int i = items.Count - 1; i >= 0; i--) if (items[i].slot + items[i].delay > pos) items[i].Rewind();
            foreach (var t in items.ToArray())
            {
                float local = pos - t.slot - t.delay;
                if (local >= 0) t.Goto(Math.Min(local, t.Full));
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static Updater updater;

        internal sealed class Updater : MonoBehaviour { public void Update() => Tick(); }

        internal static void Add(Tween t)
        {
            if (updater == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<Updater>();
            }
            tweens.Add(t);
        }

        static void Tick()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.killed || !t.playing || t.parent != null) continue;
                try { t.Tick(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { t.killed = true; Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.killed || t.parent != null);
        }

        public static Sequence Sequence() => new Sequence();
        /// <summary>
        /// Only a tween's target is matched. DOTween also kills tweens whose id, set with SetId,
        /// equals the argument; this stub has no ids.
        /// </summary>
        public static int Kill(object targetOrId, bool complete = false) => KillWhere(t => Equals(t.target, targetOrId), complete);
        public static int KillAll(bool complete = false) => KillWhere(t => true, complete);
        static int KillWhere(Predicate<Tween> match, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
                if (!t.killed && t.parent == null && match(t)) { t.Kill(complete); n++; }
            tweens.RemoveAll(t => t.killed);
            return n;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = false)
            => new Tweener { delay = delay, onComplete = callback, unscaled = ignoreTimeScale };
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops == 0 ? 1 : loops; t.loopType = loopType; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }
    }

    static class Eases
    {
        const float C1 = 1.70158f, C3 = C1 + 1;

        internal static float Eval(Ease e, float t)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            if (e == Ease.Linear) return t;
            // InElastic and OutElastic fall back to this OutQuad curve here, unlike DOTween, which
            // gives them elastic curves.
            if (e < Ease.InSine || e > Ease.OutBounce) return 1 - (1 - t) * (1 - t);
            int family = (e - Ease.InSine) / 3, kind = (e - Ease.InSine) % 3;
            if (kind == 0) return In(family, t);
            if (kind == 1) return 1 - In(family, 1 - t);
            return t < .5f ? In(family, 2 * t) / 2 : 1 - In(family, 2 - 2 * t) / 2;
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1 - MathF.Cos(t * MathF.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t <= 0 ? 0 : MathF.Pow(2, 10 * t - 10);
                case 4: return C3 * t * t * t - C1 * t * t;
                default: return 1 - OutBounce(1 - t);
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + .75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + .9375f; }
            t -= 2.625f / d; return n * t * t + .984375f;
        }
    }
}
