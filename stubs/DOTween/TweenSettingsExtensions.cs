// Stand-in for the DOTween library's TweenSettingsExtensions (the settings chained on a tween:
// SetDelay, SetEase, SetLoops, SetUpdate, SetId, SetTarget, SetAutoKill, SetRelative, the On...
// callbacks and the Sequence builders) and TweenExtensions (the controls: Play, Pause, Kill,
// Restart...).
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            if (t != null && t.activeValue && !t.isSequenced) t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetId<T>(this T t, string stringId) where T : Tween
        {
            if (t != null && t.activeValue) t.stringId = stringId;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t != null && t.activeValue) t.target = target;
            return t;
        }

        /// <summary>-1 loops for ever; set before the tween starts.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || !t.activeValue || t.isSequenced || t.startupDone) return t;
            t.loops = loops < 0 ? -1 : loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.activeValue) t.easeType = ease;
            return t;
        }

        /// <summary>True: the tween runs on unscaled time (it ignores Time.timeScale).</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            if (t != null && t.activeValue) t.isIndependentUpdate = isIndependentUpdate;
            return t;
        }

        /// <summary>The wait before the tween starts; set before it starts (a nested tween's delay
        /// moves its place in the sequence).</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || !t.activeValue || t.startupDone || t.isSequenced) return t;
            t.delay = delay;
            t.delayComplete = delay <= 0f;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween { return t.SetRelative(true); }

        /// <summary>The end value is added to the start value read when the tween starts.</summary>
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            if (t != null && t.activeValue && !t.startupDone) t.isRelative = isRelative;
            return t;
        }

        /// <summary>Once, when the tween first starts (after its delay).</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.activeValue) t.onStart = action; return t; }

        /// <summary>When the tween starts playing (after its delay) and each time it resumes.</summary>
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.activeValue) t.onPlay = action; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.activeValue) t.onUpdate = action; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.activeValue) t.onComplete = action; return t; }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { if (t != null && t.activeValue) t.onKill = action; return t; }

        static bool CanAdd(Sequence s, Tween t)
        {
            if (s == null || !s.activeValue || s.startupDone) return false;
            return t != null && t.activeValue && !t.isSequenced;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (CanAdd(s, t)) s.Insert(s.duration, t);
            return s;
        }

        /// <summary>At the place of the tween added last.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (CanAdd(s, t)) s.Insert(s.lastTweenInsertTime, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (CanAdd(s, t)) s.Insert(atPosition, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.activeValue || t.isSequenced) return;
            t.DoKill(complete);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.activeValue && !t.isSequenced) t.isPlaying = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.activeValue || t.isSequenced || t.isPlaying) return t;
            if (t.isBackwards ? t.elapsed <= 0f : t.isComplete) return t;
            t.isPlaying = true;
            if (t.playedOnce && t.delayComplete) Tween.Fire(t.onPlay);
            return t;
        }

        public static void PlayForward(this Tween t)
        {
            if (t == null || !t.activeValue || t.isSequenced) return;
            t.isBackwards = false;
            if (!t.isComplete) t.Play();
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t == null || !t.activeValue || t.isSequenced) return;
            t.isBackwards = true;
            if (t.elapsed > 0f) t.Play();
        }

        /// <summary>Back to the start (its delay again when includeDelay) and playing.</summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.activeValue || t.isSequenced) return;
            t.isBackwards = false;
            t.Rewind(includeDelay);
            t.isPlaying = true;
            if (t.playedOnce && t.delayComplete) Tween.Fire(t.onPlay);
        }

        /// <summary>Sets the target back to the start value and pauses the tween.</summary>
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null || !t.activeValue || t.isSequenced) return;
            t.isPlaying = false;
            if (t.startupDone && t.elapsed > 0f)
            {
                bool back = t.isBackwards;
                t.isBackwards = true;
                t.GotoElapsed(0f, false, false);
                t.isBackwards = back;
            }
            t.isComplete = false;
            t.elapsed = 0f;
            t.elapsedDelay = includeDelay ? 0f : t.delay;
            t.delayComplete = !includeDelay || t.delay <= 0f;
        }

        public static bool IsActive(this Tween t) { return t != null && t.activeValue; }

        /// <summary>The share of the whole tween (all loops) run so far.</summary>
        public static float ElapsedPercentage(this Tween t)
        {
            return t.loops < 0 || t.FullDuration <= 0f ? 0f : t.elapsed / t.FullDuration;
        }
    }
}
