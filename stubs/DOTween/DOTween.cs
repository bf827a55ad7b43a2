// Replacement for DOTween (DG.Tweening): the tweens the game uses, interpolated for real over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease { Linear, InOutQuad, OutQuad }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration, delay, delayLeft, position;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool started, complete, killed;

        internal Tween()
        {
            TweenRunner.Add(this);
        }

        /// <summary>
        /// The complete argument is ignored, so the tween just stops where it is and onComplete
        /// never runs, whereas DOTween's Kill(true) first moves the tween to its end and fires its
        /// completion callback.
        /// </summary>
        public void Kill(bool complete = false)
        {
            if (killed) return;
            killed = true;
        }

        /// <summary>Rewinds to the start value and plays again, after the delay when includeDelay is set.</summary>
        public void Restart(bool includeDelay = true, float changeDelayTo = -1)
        {
            if (killed) return;
            if (changeDelayTo >= 0) delay = changeDelayTo;
            delayLeft = includeDelay ? delay : 0;
            position = 0;
            completedLoops = 0;
            complete = false;
            if (started) Apply(Eased(0));
        }

        internal abstract void Startup();
        internal abstract void Apply(float t);

        float Eased(float p)
        {
            switch (ease)
            {
                case Ease.Linear: return p;
                case Ease.InOutQuad: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
                default: return 1 - (1 - p) * (1 - p);
            }
        }

        float Progress(int loopIndex, float p)
        {
            return Eased(loopType == LoopType.Yoyo && loopIndex % 2 == 1 ? 1 - p : p);
        }

        internal void Tick(float dt)
        {
            if (killed) return;
            if (!ReferenceEquals(target, null) && target == null) { killed = true; return; }
            if (delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft;
                delayLeft = 0;
            }
            if (!started) { started = true; Startup(); }
            position += dt;
            while (!killed && position >= duration)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Apply(Progress(completedLoops - 1, 1));
                    complete = true;
                    if (onComplete != null) onComplete();
                    // A restart from inside onComplete keeps the tween alive.
                    if (complete) killed = true;
                    return;
                }
                position -= duration;
                if (duration <= 0) break;
            }
            Apply(Progress(completedLoops, duration <= 0 ? 1 : position / duration));
        }
    }

    /// <summary>Interpolates a value of up to four floats from its start (read at the first frame) to its end.</summary>
    public class Tweener : Tween
    {
        internal Func<Vector4> getter;
        internal Action<Vector4> setter;
        internal Vector4 start, end;
        internal bool startSet;

        internal Tweener(UnityEngine.Object target, Func<Vector4> getter, Action<Vector4> setter, Vector4 end, float duration)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
        }

        public Tweener ChangeStartValue(object newStartValue, float newDuration = -1)
        {
            // Only a Vector3 start value is taken. Any other type, such as the float a DOTween.To
            // tween uses, is dropped while startSet still becomes true, so the tween runs from a
            // zero start rather than from the given value as in DOTween.
            if (newStartValue is Vector3) start = (Vector3)newStartValue;
            startSet = true;
            if (newDuration > 0) duration = newDuration;
            return this;
        }

        internal override void Startup()
        {
            if (!startSet) start = getter();
        }

        internal override void Apply(float t)
        {
            setter(start + (end - start) * t);
        }
    }

    /// <summary>Random scale offsets that shrink to nothing, ending on the original scale.</summary>
    internal class ShakeTweener : Tween
    {
        readonly Transform transform;
        readonly float strength;
        readonly int vibrato;
        readonly bool fadeOut;
        Vector3 original;
        Vector3 offset;
        int step = -1;

        internal ShakeTweener(Transform transform, float duration, float strength, int vibrato, bool fadeOut)
        {
            this.target = transform;
            this.transform = transform;
            this.duration = duration;
            this.strength = strength;
            this.vibrato = Math.Max(vibrato, 1);
            this.fadeOut = fadeOut;
            ease = Ease.Linear;
        }

        internal override void Startup() { original = transform.localScale; }

        internal override void Apply(float t)
        {
            if (t >= 1) { transform.localScale = original; return; }
            int s = (int)(t * vibrato);
            if (s != step)
            {
                step = s;
                offset = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0) * strength;
            }
            transform.localScale = original + offset * (fadeOut ? 1 - t : 1);
        }
    }

    /// <summary>Ticks every live tween once a frame from a hidden behaviour that survives scene loads.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween t)
        {
            if (instance == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(t);
        }

        void Update()
        {
            foreach (Tween t in tweens.ToArray()) t.Tick(Time.deltaTime);
            tweens.RemoveAll(t => t.killed);
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(null, () => new Vector4(getter(), 0, 0, 0), v => setter(v.x), new Vector4(endValue, 0, 0, 0), duration);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        /// <summary>
        /// snapping is ignored here, in DOMoveY and in DOLocalMove; in DOTween a true value rounds
        /// each interpolated coordinate to a whole number.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => new Vector4(target.position.y, 0, 0, 0), v =>
            {
                Vector3 p = target.position;
                p.y = v.x;
                target.position = p;
            }, new Vector4(endValue, 0, 0, 0), duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // mode is ignored and the Euler angles are interpolated axis by axis, so a turn from
            // 350 to 10 degrees sweeps back through 340 degrees, where DOTween's RotateMode.Fast
            // takes the 20-degree shortest way.
            return new Tweener(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        /// <summary>
        /// randomness is ignored here, while DOTween uses it to vary the shake direction.
        /// </summary>
        public static Tween DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return new ShakeTweener(target, duration, strength, vibrato, fadeOut);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector4(target.color.a, 0, 0, 0), v =>
            {
                Color c = target.color;
                c.a = Mathf.Clamp01(v.x);
                target.color = c;
            }, new Vector4(endValue, 0, 0, 0), duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }
    }
}
