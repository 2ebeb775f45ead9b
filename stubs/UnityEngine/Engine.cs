// The engine stand-in's own frame loop (Unity's player loop is not rebuilt): the host and the tests
// call Engine.Step or Engine.Run to advance the simulated clock, run Start/Update/LateUpdate,
// resume coroutines, fire Invokes, run the frame hooks of the DOTween and Spine stand-ins,
// and carry out Destroy and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        internal static int activeSceneId;

        /// <summary>Real milliseconds each frame yields to the game's worker threads (loading, saving), which run in real time.</summary>
        public static int frameSleepMilliseconds;

        /// <summary>Runs once a frame after LateUpdate (tweens, skeleton animations).</summary>
        public static event Action FrameHooks;

        /// <summary>Runs on Reset (the tweens and skeleton animations of the stand-ins are dropped).</summary>
        public static event Action ResetHooks;

        internal sealed class PendingInvoke
        {
            public readonly MonoBehaviour target;
            public readonly string method;
            public float time;
            public readonly float repeat;
            public PendingInvoke(MonoBehaviour target, string method, float time, float repeat) { this.target = target; this.method = method; this.time = time; this.repeat = repeat; }
        }

        internal static void ScheduleDestroy(Object obj, float delay) { destroys.Add((obj, Time.time + delay)); }

        /// <summary>Runs frames until the simulated clock has advanced by the given seconds.</summary>
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - 0.0001f) Step();
        }

        /// <summary>Runs one frame.</summary>
        public static void Step()
        {
            if (frameSleepMilliseconds > 0) System.Threading.Thread.Sleep(frameSleepMilliseconds);
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.unscaledTime += Time.unscaledDeltaTime;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            SceneManagement.SceneManager.Tick();
            foreach (Behaviour b in behaviours.ToArray())
            {
                if (b.destroyed || b.started || !b.isActiveAndEnabled || !(b is MonoBehaviour mb)) continue;
                b.started = true;
                mb.CallMessage("Start", null);
            }
            // FixedUpdate runs exactly once per simulated frame, and Time.deltaTime keeps the
            // frame value while it runs. Unity runs FixedUpdate zero or more times a frame in
            // fixedDeltaTime steps, and reports fixedDeltaTime as deltaTime inside it.
            Call("FixedUpdate");
            Resume(c => c.wait is WaitForFixedUpdate);
            Call("Update");
            Resume(c => !(c.wait is WaitForEndOfFrame) && !(c.wait is WaitForFixedUpdate));
            foreach (PendingInvoke i in invokes.ToArray())
            {
                if (i.time > Time.time + 0.0001f || !invokes.Contains(i)) continue;
                if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
                if (i.target) i.target.CallMessage(i.method, null);
            }
            Call("LateUpdate");
            FrameHooks?.Invoke();
            Resume(c => c.wait is WaitForEndOfFrame);
            foreach (var d in destroys.ToArray())
            {
                if (d.time > Time.time + 0.0001f) continue;
                destroys.Remove(d);
                d.obj.DestroyNow();
            }
            Input.EndFrame();
        }

        static void Call(string message)
        {
            foreach (Behaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.isActiveAndEnabled && b is MonoBehaviour mb) mb.CallMessage(message, null);
        }

        static void Resume(Predicate<Coroutine> phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.finished || c.startFrame == Time.frameCount || !phase(c) || !c.Ready()) continue;
                c.Step();
            }
            coroutines.RemoveAll(c => c.finished);
        }

        /// <summary>Destroys every object and clears the clock: a fresh start for a test.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) go.DestroyNow();
            roots.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            Time.time = 0; Time.unscaledTime = 0; Time.frameCount = 0; Time.timeScale = 1;
            activeSceneId = 0;
            ResetHooks?.Invoke();
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in roots.ToArray())
                if (!go.keepAlive) go.DestroyNow();
        }
    }

    public static class Time
    {
        /// <summary>
        /// These values advance only when Engine.Step runs, by a fixed 1/30 second per frame scaled
        /// by timeScale. Unity's clock follows real frame time.
        /// </summary>
        public static float time;
        public static float deltaTime = Engine.FrameTime;
        public static float unscaledTime;
        public static float unscaledDeltaTime = Engine.FrameTime;
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        readonly MonoBehaviour owner;
        internal object wait;
        internal float wakeTime;
        internal bool finished;
        internal int startFrame;
        internal string methodName;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            Root = routine;
            startFrame = Time.frameCount;
        }

        internal IEnumerator Root { get; }

        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds w: return Time.time >= wakeTime - 0.0001f;
                case WaitForSecondsRealtime w: return Time.unscaledTime >= wakeTime - 0.0001f;
                case Coroutine c: return c.finished;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            wait = null;
            while (!finished)
            {
                if (!owner || !owner.gameObject.activeInHierarchy) { Stop(); return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Stop(); Debug.LogException(e); return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                wait = current;
                if (current is WaitForSeconds ws) wakeTime = Time.time + ws.seconds;
                else if (current is WaitForSecondsRealtime wr) wakeTime = Time.unscaledTime + wr.waitTime;
                else if (current is CustomYieldInstruction y && !y.keepWaiting) { wait = null; }
                startFrame = -1;
                return;
            }
        }

        internal void Stop()
        {
            finished = true;
            owner?.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// keepWaiting is always false in this stub. A coroutine treats a yielded
        /// CustomYieldInstruction as a nested IEnumerator before the WaitForSecondsRealtime case is
        /// ever checked, so it resumes from one at once. Unity's WaitForSecondsRealtime keeps
        /// waiting until the given unscaled seconds have passed.
        /// </summary>
        public override bool keepWaiting { get { return false; } }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; progress = 1f; completed?.Invoke(this); }
    }
}
