// Stand-in for the DOTween library's tweens: Tween, Tweener, TweenerCore (DG.Tweening.Core) and
// Sequence. A tween runs on the engine stand-in's simulated clock: after its delay it reads its
// start value, sets the eased value each frame and fires its callbacks (OnStart, OnPlay, OnUpdate,
// OnComplete, OnKill) as the library does.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public abstract class Tween
    {
        public float timeScale = 1f;
        public bool isBackwards;
        public string stringId;
        public object target;
        public TweenCallback onPlay, onUpdate, onComplete, onKill;
        public bool isRelative;
        public Ease easeType = Ease.OutQuad;
        public float easeOvershootOrAmplitude = 1.70158f;
        public float easePeriod;

        internal TweenCallback onStart;
        internal float duration;
        internal float delay, elapsedDelay;
        internal bool delayComplete = true;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal bool isIndependentUpdate;
        internal bool autoKill = true;
        internal bool activeValue = true;
        internal bool isPlaying;
        internal bool startupDone, playedOnce;
        internal bool isComplete;
        /// <summary>Whether the current move comes from the frame update (not from Goto, Rewind...).</summary>
        internal bool inUpdate;
        /// <summary>Time run through all loops so far (0 to duration * loops).</summary>
        internal float elapsed;
        internal int completedLoops;
        internal float position;
        internal bool isSequenced;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        /// <summary>Reads the start values (after the delay): false when the target is gone.</summary>
        internal abstract bool Startup();

        /// <summary>Sets the target to the given place of the current loop.</summary>
        internal abstract void Apply(float fromPosition, int fromLoops, float toPosition, int toLoops, bool inverse);

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            // Exceptions from callbacks are always caught and logged here, whereas the library
            // catches them only when its safe mode is on and otherwise lets them propagate.
            try { callback(); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        }

        internal bool TargetGone { get { return target is UnityEngine.Object o && o == null; } }

        void Split(float e, out float pos, out int loopsDone)
        {
            if (duration <= 0f)
            {
                loopsDone = loops < 0 ? (e > 0 ? 1 : 0) : (e >= 0 && isComplete ? loops : 0);
                pos = 0f;
                return;
            }
            loopsDone = (int)Math.Floor(e / duration + 1e-6);
            if (loops >= 0 && loopsDone >= loops) { loopsDone = loops; pos = duration; return; }
            pos = e - loopsDone * duration;
            if (pos < 0f) pos = 0f;
        }

        /// <summary>Moves the tween to the given time of all its loops, applying it and firing its
        /// callbacks. Returns true when the tween completed and is to be killed.</summary>
        internal bool GotoElapsed(float to, bool zeroDurationComplete = false, bool isUpdate = true)
        {
            if (!startupDone)
            {
                startupDone = true;
                if (!Startup()) return true;
            }
            inUpdate = isUpdate;
            if (!playedOnce && isUpdate)
            {
                playedOnce = true;
                Fire(onStart);
                Fire(onPlay);
                if (!activeValue) return false;
            }
            float full = FullDuration;
            if (to < 0f) to = 0f;
            if (to > full) to = full;
            float fromPos = position;
            int fromLoops = completedLoops;
            bool wasComplete = isComplete;
            elapsed = to;
            isComplete = loops >= 0 && (duration <= 0f ? zeroDurationComplete || to > 0f : to >= full);
            Split(to, out position, out completedLoops);
            if (isPlaying)
                isPlaying = isBackwards ? to > 0f : !isComplete;
            bool inverse = loopType == LoopType.Yoyo && (position < duration ? completedLoops % 2 != 0 : completedLoops % 2 == 0);
            Apply(fromPos, fromLoops, position, completedLoops, inverse);
            if (!activeValue) return false;
            Fire(onUpdate);
            if (isComplete && !wasComplete) Fire(onComplete);
            return isComplete && autoKill && !isBackwards;
        }

        /// <summary>The eased share (0 to 1) of the current loop at the given position.</summary>
        internal float Eased(float pos)
        {
            if (duration <= 0f) return 1f;
            return EaseManager.Evaluate(easeType, pos, duration, easeOvershootOrAmplitude, easePeriod);
        }

        /// <summary>Sends the tween to the given time (its delay counts as done), then plays or pauses it.</summary>
        internal void DoGoto(float to, bool andPlay, bool completing)
        {
            if (!activeValue) return;
            delayComplete = true;
            elapsedDelay = delay;
            isPlaying = andPlay;
            if (GotoElapsed(to, completing, false) && !isSequenced) DoKill(false);
        }

        internal void DoKill(bool complete)
        {
            if (!activeValue) return;
            if (complete && loops >= 0 && !isComplete) { isBackwards = false; DoGoto(FullDuration, false, true); }
            if (!activeValue) return;
            activeValue = false;
            isPlaying = false;
            TweenManager.Remove(this);
            (this as Sequence)?.KillNested();
            Fire(onKill);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener() { easeType = DOTween.defaultEaseType; }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        public T2 startValue, endValue, changeValue;
        public ABSTweenPlugin<T1, T2, TPlugOptions> tweenPlugin;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;

        internal override bool Startup()
        {
            if (TargetGone) return false;
            startValue = tweenPlugin.ConvertToStartValue(this, getter());
            if (isRelative) tweenPlugin.SetRelativeEndValue(this);
            tweenPlugin.SetChangeValue(this);
            return true;
        }

        internal override void Apply(float fromPosition, int fromLoops, float toPosition, int toLoops, bool inverse)
        {
            if (TargetGone) return;
            float pos = inverse ? duration - toPosition : toPosition;
            tweenPlugin.EvaluateAndApply(plugOptions, this, getter, setter, pos, startValue, changeValue, duration, inverse);
        }

    }
}

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        sealed class Item
        {
            public float at;
            public Tween tween;
            public float End { get { return at + tween.FullDuration; } }
        }

        readonly List<Item> items = new List<Item>();
        internal float lastTweenInsertTime;

        internal Sequence() { easeType = Ease.Linear; }

        internal void Insert(float at, Tween t)
        {
            TweenManager.Remove(t);
            at += t.delay;
            lastTweenInsertTime = at;
            t.isSequenced = true;
            if (t.loops < 0) t.loops = 1;
            t.autoKill = false;
            t.delay = t.elapsedDelay = 0f;
            t.delayComplete = true;
            t.isPlaying = true;
            if (at + t.FullDuration > duration) duration = at + t.FullDuration;
            items.Add(new Item { at = at, tween = t });
        }

        internal override bool Startup()
        {
            if (TargetGone) return false;
            List<Item> sorted = new List<Item>(items);
            items.Clear();
            // Stable sort by place, as the library orders its nested tweens.
            for (int k = 0; k < sorted.Count; k++)
            {
                int j = items.Count;
                while (j > 0 && items[j - 1].at > sorted[k].at) j--;
                items.Insert(j, sorted[k]);
            }
            return true;
        }

        float Timeline(float pos)
        {
            if (duration <= 0f) return pos;
            return Eased(pos) * duration;
        }

        /// <summary>Applies the nested tweens between the two places (the game loops no sequence).</summary>
        internal override void Apply(float fromPosition, int fromLoops, float toPosition, int toLoops, bool inverse)
        {
            if (TargetGone) return;
            // The loop counts and the inverse flag are ignored here, so a Yoyo sequence never
            // plays its odd loops backwards, unlike in the library, where a Yoyo sequence does.
            ApplyRange(Timeline(fromPosition), Timeline(toPosition));
        }

        void ApplyRange(float from, float to)
        {
            if (to >= from)
            {
                foreach (Item i in items.ToArray())
                {
                    if (!activeValue) return;
                    if (i.at > to || i.End < from || (i.End == from && i.tween.isComplete)) continue;
                    i.tween.isBackwards = false;
                    i.tween.GotoElapsed(Math.Min(to - i.at, i.tween.FullDuration), true, inUpdate);
                }
            }
            else
            {
                for (int k = items.Count - 1; k >= 0; k--)
                {
                    if (!activeValue) return;
                    Item i = items[k];
                    if (i.at > from || i.End < to || !i.tween.startupDone) continue;
                    i.tween.isBackwards = true;
                    i.tween.GotoElapsed(Math.Max(0f, to - i.at), false, inUpdate);
                    i.tween.isBackwards = false;
                }
            }
        }

        internal void KillNested()
        {
            foreach (Item i in items)
                if (i.tween.activeValue) { i.tween.activeValue = false; Fire(i.tween.onKill); }
        }
    }

    /// <summary>Runs the live tweens once a frame from the engine stand-in's frame hook.</summary>
    internal static class TweenManager
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        internal static void Add(Tween t)
        {
            if (!hooked)
            {
                hooked = true;
                UnityEngine.Engine.FrameHooks += Update;
                UnityEngine.Engine.ResetHooks += Clear;
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t) { tweens.Remove(t); }

        static void Clear()
        {
            foreach (Tween t in tweens.ToArray()) { t.activeValue = false; t.isPlaying = false; }
            tweens.Clear();
        }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.activeValue || t.isSequenced) continue;
                if (t.TargetGone) { t.DoKill(false); continue; }
                if (!t.isPlaying) continue;
                float dt = (t.isIndependentUpdate ? UnityEngine.Time.unscaledDeltaTime : UnityEngine.Time.deltaTime) * t.timeScale;
                if (!t.delayComplete)
                {
                    t.elapsedDelay += dt;
                    if (t.elapsedDelay < t.delay) continue;
                    dt = t.elapsedDelay - t.delay;
                    t.elapsedDelay = t.delay;
                    t.delayComplete = true;
                    if (t.playedOnce) Tween.Fire(t.onPlay);
                }
                float to = t.isBackwards ? t.elapsed - dt : t.elapsed + dt;
                bool kill;
                try { kill = t.GotoElapsed(to, true); }
                catch (Exception e)
                {
                    // The library's safe mode: a tween whose target fails is killed, with a warning.
                    UnityEngine.Debug.LogWarning("Tween killed after an error: " + e);
                    kill = true;
                }
                if (kill) t.DoKill(false);
            }
        }
    }
}
