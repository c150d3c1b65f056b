// Stand-in for DOTween (DG.Tweening), which no registry here serves: tweens and sequences that the
// stand-in engine advances every frame, written from what the scripts in src/ call. Easing is linear.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LogBehaviour { ErrorsOnly }

    public enum LoopType { Restart, Yoyo }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour)
        {
            // Nothing to set up: this stand-in neither recycles tweens nor logs.
        }

        public static Tween To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            Tween tween = new Tweener(getter, setter, endValue, duration);
            tweens.Add(tween);
            return tween;
        }

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            tweens.Add(sequence);
            return sequence;
        }

        internal static void Tick(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tweens.Contains(tween) && tween.Advance(deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }
    }

    public abstract class Tween
    {
        internal float duration;
        internal bool relative;
        internal bool begun;
        private int loops = 1;
        private LoopType loopType;
        private Action onComplete;
        private float elapsed;

        public Tween SetRelative()
        {
            relative = true;
            return this;
        }

        public Tween SetLoops(int loops, LoopType loopType)
        {
            this.loops = loops;
            this.loopType = loopType;
            return this;
        }

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        public float Duration()
        {
            return duration;
        }

        // Reads the start values the first time the tween plays.
        protected abstract void Begin();

        // Shows the state at a time within one loop.
        protected abstract void Apply(float time);

        internal void Play(float time)
        {
            if (!begun)
            {
                begun = true;
                Begin();
            }
            Apply(time);
        }

        // Returns true once the last loop has ended; loops of -1 never end.
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            bool done = loops >= 0 && elapsed >= duration * loops;
            int loop = done ? loops - 1 : (int)(elapsed / duration);
            float time = done ? duration : elapsed - loop * duration;
            Play(loopType == LoopType.Yoyo && loop % 2 == 1 ? duration - time : time);
            if (done)
            {
                onComplete?.Invoke();
            }
            return done;
        }
    }

    public class Tweener : Tween
    {
        internal float strength;
        private readonly Func<Vector3> getter;
        private readonly Action<Vector3> setter;
        private Vector3 start;
        private Vector3 end;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            end = endValue;
            this.duration = duration;
        }

        protected override void Begin()
        {
            start = getter();
            if (relative)
            {
                end = start + end;
            }
        }

        // A shake jitters by up to its strength, fading out, and ends on the value it began with.
        protected override void Apply(float time)
        {
            float t = time / duration;
            Vector3 value = start + (end - start) * t;
            if (strength > 0 && t < 1)
            {
                Vector3 jitter = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                value = value + jitter * (strength * (1 - t));
            }
            setter(value);
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> parts = new List<(float at, Tween tween)>();
        private float lastStart;

        public Sequence Append(Tween tween)
        {
            return Insert(duration, tween);
        }

        public Sequence Join(Tween tween)
        {
            return Insert(lastStart, tween);
        }

        public Sequence Insert(float atPosition, Tween tween)
        {
            DOTween.tweens.Remove(tween);
            parts.Add((atPosition, tween));
            lastStart = atPosition;
            duration = Math.Max(duration, atPosition + tween.duration);
            return this;
        }

        protected override void Begin()
        {
        }

        // A part plays once the sequence reaches its time, and rests on its ends outside it.
        protected override void Apply(float time)
        {
            foreach ((float at, Tween tween) in parts)
            {
                if (time >= at || tween.begun)
                {
                    tween.Play(Math.Clamp(time - at, 0, tween.duration));
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.position, value => target.position = value, endValue, duration);
        }

        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position, value => target.position = new Vector3(value.x, target.position.y, target.position.z), new Vector3(endValue, 0, 0), duration);
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.position, value => target.position = new Vector3(target.position.x, value.y, target.position.z), new Vector3(0, endValue, 0), duration);
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.rotation.eulerAngles, value => target.rotation = Quaternion.Euler(value.x, value.y, value.z), endValue, duration);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, value => target.localScale = value, endValue, duration);
        }

        public static Tween DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.To(() => target.localScale, value => target.localScale = new Vector3(target.localScale.x, value.y, target.localScale.z), new Vector3(0, endValue, 0), duration);
        }

        public static Tween DOShakeScale(this Transform target, float duration, float strength, int vibrato)
        {
            Tweener shake = (Tweener)DOScale(target, Vector3.zero, duration).SetRelative();
            shake.strength = strength;
            return shake;
        }
    }
}
