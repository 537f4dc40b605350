// Stand-in for DOTween's core: Tween / Tweener, DOTween.To, the settings chain (SetEase,
// SetDelay, SetLoops, SetUpdate, SetAutoKill, OnStart, OnUpdate, OnComplete) and the killing
// behind DOKill. Tweens really run on the stand-in engine loop: a hidden "[DOTween]" object ticks
// them every frame by Time.deltaTime (or Time.unscaledDeltaTime after SetUpdate(true)). A tween
// reads its start value when it starts, after its delay; a tween whose target object was
// destroyed is dropped silently.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration;
        internal float delay;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal TweenCallback onStart;
        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        internal bool active = true;
        internal bool isPlaying = true;
        internal bool started;
        internal bool isComplete;
        internal float delayElapsed;
        internal float position;
        internal int completedLoops;
        internal int createdFrame;

        // Reads the start values; runs once, when the tween first starts.
        internal abstract void Startup();

        // Sets the target to the value at the given eased fraction of the change.
        internal abstract void Apply(float easedFraction);

        internal void Tick(float deltaTime)
        {
            if (!active || !isPlaying || isComplete)
            {
                return;
            }
            if (TargetGone())
            {
                active = false;
                return;
            }
            if (delayElapsed < delay)
            {
                delayElapsed += deltaTime;
                if (delayElapsed < delay)
                {
                    return;
                }
                deltaTime = delayElapsed - delay;
                delayElapsed = delay;
            }
            if (!started)
            {
                started = true;
                Startup();
                Invoke(onStart);
                if (!active || isComplete)
                {
                    return;
                }
            }
            position += deltaTime;
            while (position >= duration)
            {
                if (loops >= 0 && completedLoops + 1 >= loops)
                {
                    Finish();
                    if (autoKill)
                    {
                        active = false;
                    }
                    return;
                }
                if (duration <= 0f)
                {
                    position = 0f;
                    break;
                }
                position -= duration;
                completedLoops++;
            }
            ApplyAt(completedLoops, duration > 0f ? position / duration : 1f);
            Invoke(onUpdate);
        }

        // Goes to the end value (after every loop), then runs OnUpdate and OnComplete.
        private void Finish()
        {
            completedLoops = loops;
            position = duration;
            ApplyAt(loops - 1, 1f);
            Invoke(onUpdate);
            isComplete = true;
            Invoke(onComplete);
        }

        private void ApplyAt(int loopIndex, float fraction)
        {
            bool backwards = loopType == LoopType.Yoyo && loopIndex % 2 == 1;
            Apply(EaseCurves.Evaluate(ease, backwards ? 1f - fraction : fraction));
        }

        // Jumps to the end as if the tween had run; an infinitely looping tween has no end.
        internal void CompleteNow()
        {
            if (!active || isComplete || loops < 0)
            {
                return;
            }
            if (TargetGone())
            {
                active = false;
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
                Invoke(onStart);
                if (!active || isComplete)
                {
                    return;
                }
            }
            Finish();
        }

        internal void KillNow(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                CompleteNow();
            }
            active = false;
        }

        // Rewinds to the start values and plays again from the beginning, delay included.
        internal void Restart()
        {
            if (!active)
            {
                return;
            }
            if (started && !TargetGone())
            {
                ApplyAt(0, 0f);
            }
            position = 0f;
            completedLoops = 0;
            delayElapsed = 0f;
            isComplete = false;
            isPlaying = true;
        }

        private bool TargetGone()
        {
            return target is Object unityObject && unityObject == null;
        }

        private static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // A tweener whose start and per-frame steps are given as delegates by the shortcut that made it.
    internal sealed class DelegateTweener : Tweener
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        internal DelegateTweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup()
        {
            startup?.Invoke();
        }

        internal override void Apply(float easedFraction)
        {
            apply(easedFraction);
        }

        internal static Tweener Create(object target, float duration, Action startup, Action<float> apply)
        {
            DelegateTweener tweener = new DelegateTweener(target, duration, startup, apply);
            TweenManager.Add(tweener);
            return tweener;
        }
    }

    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return DelegateTweener.Create(null, duration,
                () => start = getter(),
                e => setter(start + (endValue - start) * e));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return DelegateTweener.Create(null, duration,
                () => start = getter(),
                e => setter((int)Math.Round(start + (endValue - start) * (double)e)));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        // true: runs on unscaled time, ignoring Time.timeScale.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        public static T SetAutoKill<T>(this T t) where T : Tween
        {
            t.autoKill = true;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    // The live tweens and the hidden object whose Update ticks them.
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static TweenRunner runner;

        static TweenManager()
        {
            Engine.Resetting += Clear;
        }

        internal static void Add(Tween tween)
        {
            tween.createdFrame = Time.frameCount;
            tweens.Add(tween);
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
        }

        // A tween made during this frame first moves on the next one.
        internal static void Tick()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.createdFrame >= Time.frameCount)
                {
                    continue;
                }
                tween.Tick(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static int Kill(object target, bool complete)
        {
            int killed = 0;
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.active && ReferenceEquals(tween.target, target))
                {
                    tween.KillNow(complete);
                    killed++;
                }
            }
            tweens.RemoveAll(t => !t.active);
            return killed;
        }

        private static void Clear()
        {
            tweens.Clear();
            runner = null;
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Tick();
        }
    }
}
