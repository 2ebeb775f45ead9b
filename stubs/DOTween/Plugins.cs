// Stand-in for the DOTween library's plugins and their options (DG.Tweening.Plugins.Core,
// DG.Tweening.Plugins.Options, DG.Tweening.Plugins): each plugin reads the start value of a tween,
// works out the change to its end value and sets the eased value on the target each frame. Also
// the spiral plugin of DOTween Pro that src/DG/Tweening/DOTweenProShortcuts.cs uses.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Plugins.Options
{
    public interface IPlugOptions { }

    public struct NoOptions : IPlugOptions { }

    /// <summary>
    /// Empty in this stub, so float tweens can never snap to whole numbers. DOTween's FloatOptions
    /// carries a snapping flag.
    /// </summary>
    public struct FloatOptions : IPlugOptions { }

    public struct VectorOptions : IPlugOptions { public AxisConstraint axisConstraint; public bool snapping; }

    public struct ColorOptions : IPlugOptions { public bool alphaOnly; }

    public struct QuaternionOptions : IPlugOptions { public RotateMode rotateMode; }

    public struct Vector3ArrayOptions : IPlugOptions { public bool snapping; public float[] durations; }
}

namespace DG.Tweening.Plugins.Core
{
    public interface ITweenPlugin { }

    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> : ITweenPlugin where TPlugOptions : struct, IPlugOptions
    {
        public abstract T2 ConvertToStartValue(TweenerCore<T1, T2, TPlugOptions> t, T1 value);

        public abstract void SetRelativeEndValue(TweenerCore<T1, T2, TPlugOptions> t);

        public abstract void SetChangeValue(TweenerCore<T1, T2, TPlugOptions> t);

        public abstract void EvaluateAndApply(TPlugOptions options, Tween t, DOGetter<T1> getter, DOSetter<T1> setter, float elapsed, T2 startValue, T2 changeValue, float duration, bool usingInversePosition);

        /// <summary>How many times the change is added to the start value by incremental loops.</summary>
        protected static int IncrementalSteps(Tween t)
        {
            if (t.loopType != LoopType.Incremental) return 0;
            return t.isComplete ? t.completedLoops - 1 : t.completedLoops;
        }

        protected static float Eased(Tween t, float elapsed, float duration) { return duration <= 0f ? 1f : EaseManager.Evaluate(t.easeType, elapsed, duration, t.easeOvershootOrAmplitude, t.easePeriod); }
    }
}

namespace DG.Tweening.Plugins
{
    public class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        public override float ConvertToStartValue(TweenerCore<float, float, FloatOptions> t, float value) { return value; }
        public override void SetRelativeEndValue(TweenerCore<float, float, FloatOptions> t) { t.endValue = t.startValue + t.endValue; }
        public override void SetChangeValue(TweenerCore<float, float, FloatOptions> t) { t.changeValue = t.endValue - t.startValue; }
        public override void EvaluateAndApply(FloatOptions options, Tween t, DOGetter<float> getter, DOSetter<float> setter, float elapsed, float startValue, float changeValue, float duration, bool usingInversePosition)
        {
            startValue += changeValue * IncrementalSteps(t);
            setter(startValue + changeValue * Eased(t, elapsed, duration));
        }
    }

    public class IntPlugin : ABSTweenPlugin<int, int, NoOptions>
    {
        public override int ConvertToStartValue(TweenerCore<int, int, NoOptions> t, int value) { return value; }
        public override void SetRelativeEndValue(TweenerCore<int, int, NoOptions> t) { t.endValue = t.startValue + t.endValue; }
        public override void SetChangeValue(TweenerCore<int, int, NoOptions> t) { t.changeValue = t.endValue - t.startValue; }
        public override void EvaluateAndApply(NoOptions options, Tween t, DOGetter<int> getter, DOSetter<int> setter, float elapsed, int startValue, int changeValue, float duration, bool usingInversePosition)
        {
            startValue += changeValue * IncrementalSteps(t);
            setter((int)Math.Round(startValue + changeValue * Eased(t, elapsed, duration)));
        }
    }

    public class Vector2Plugin : ABSTweenPlugin<Vector2, Vector2, VectorOptions>
    {
        public override Vector2 ConvertToStartValue(TweenerCore<Vector2, Vector2, VectorOptions> t, Vector2 value) { return value; }
        public override void SetRelativeEndValue(TweenerCore<Vector2, Vector2, VectorOptions> t) { t.endValue = t.startValue + t.endValue; }
        public override void SetChangeValue(TweenerCore<Vector2, Vector2, VectorOptions> t)
        {
            Vector2 c = t.endValue - t.startValue;
            if (t.plugOptions.axisConstraint == AxisConstraint.X) c.y = 0;
            else if (t.plugOptions.axisConstraint == AxisConstraint.Y) c.x = 0;
            t.changeValue = c;
        }
        public override void EvaluateAndApply(VectorOptions options, Tween t, DOGetter<Vector2> getter, DOSetter<Vector2> setter, float elapsed, Vector2 startValue, Vector2 changeValue, float duration, bool usingInversePosition)
        {
            startValue += changeValue * IncrementalSteps(t);
            float e = Eased(t, elapsed, duration);
            Vector2 v = options.axisConstraint == AxisConstraint.None ? startValue + changeValue * e : getter();
            if (options.axisConstraint == AxisConstraint.X) v.x = startValue.x + changeValue.x * e;
            else if (options.axisConstraint == AxisConstraint.Y) v.y = startValue.y + changeValue.y * e;
            // Rounds both axes, so with an axis constraint the axis read back from the getter is
            // rounded too. DOTween rounds only the tweened axis.
            if (options.snapping) { v.x = (float)Math.Round(v.x); v.y = (float)Math.Round(v.y); }
            setter(v);
        }
    }

    public class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        public override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, VectorOptions> t, Vector3 value) { return value; }
        public override void SetRelativeEndValue(TweenerCore<Vector3, Vector3, VectorOptions> t) { t.endValue = t.startValue + t.endValue; }
        public override void SetChangeValue(TweenerCore<Vector3, Vector3, VectorOptions> t)
        {
            Vector3 c = t.endValue - t.startValue;
            switch (t.plugOptions.axisConstraint)
            {
                case AxisConstraint.X: c = new Vector3(c.x, 0, 0); break;
                case AxisConstraint.Y: c = new Vector3(0, c.y, 0); break;
                case AxisConstraint.Z: c = new Vector3(0, 0, c.z); break;
            }
            t.changeValue = c;
        }
        public override void EvaluateAndApply(VectorOptions options, Tween t, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float elapsed, Vector3 startValue, Vector3 changeValue, float duration, bool usingInversePosition)
        {
            startValue += changeValue * IncrementalSteps(t);
            float e = Eased(t, elapsed, duration);
            Vector3 v;
            switch (options.axisConstraint)
            {
                case AxisConstraint.X: v = getter(); v.x = startValue.x + changeValue.x * e; break;
                case AxisConstraint.Y: v = getter(); v.y = startValue.y + changeValue.y * e; break;
                case AxisConstraint.Z: v = getter(); v.z = startValue.z + changeValue.z * e; break;
                default: v = startValue + changeValue * e; break;
            }
            // Likewise rounds all three axes even when only one is tweened, so snapping can move
            // the untouched axes of the target, unlike DOTween.
            if (options.snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            setter(v);
        }
    }

    public class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        public override Color ConvertToStartValue(TweenerCore<Color, Color, ColorOptions> t, Color value) { return value; }
        public override void SetRelativeEndValue(TweenerCore<Color, Color, ColorOptions> t) { t.endValue = t.startValue + t.endValue; }
        public override void SetChangeValue(TweenerCore<Color, Color, ColorOptions> t) { t.changeValue = t.endValue - t.startValue; }
        public override void EvaluateAndApply(ColorOptions options, Tween t, DOGetter<Color> getter, DOSetter<Color> setter, float elapsed, Color startValue, Color changeValue, float duration, bool usingInversePosition)
        {
            startValue += changeValue * IncrementalSteps(t);
            float e = Eased(t, elapsed, duration);
            if (!options.alphaOnly) { setter(startValue + changeValue * e); return; }
            Color c = getter();
            c.a = startValue.a + changeValue.a * e;
            setter(c);
        }
    }

    /// <summary>Rotations tween their euler angles; the fast mode takes the shortest way round.</summary>
    public class QuaternionPlugin : ABSTweenPlugin<Quaternion, Vector3, QuaternionOptions>
    {
        public override Vector3 ConvertToStartValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t, Quaternion value) { return value.eulerAngles; }
        public override void SetRelativeEndValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t) { t.endValue = t.startValue + t.endValue; }
        public override void SetChangeValue(TweenerCore<Quaternion, Vector3, QuaternionOptions> t)
        {
            Vector3 c = t.endValue - t.startValue;
            if (t.plugOptions.rotateMode == RotateMode.Fast && !t.isRelative)
            {
                Vector3 end = t.endValue;
                end = new Vector3(Wrap(end.x), Wrap(end.y), Wrap(end.z));
                c = new Vector3(Shortest(end.x - t.startValue.x), Shortest(end.y - t.startValue.y), Shortest(end.z - t.startValue.z));
            }
            t.changeValue = c;
        }
        static float Wrap(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
        static float Shortest(float d) { d %= 360f; if (d > 180f) d -= 360f; else if (d < -180f) d += 360f; return d; }
        /// <summary>
        /// Every rotate mode is applied here as a plain tween of euler angles. For WorldAxisAdd and
        /// LocalAxisAdd, DOTween instead adds the rotation about world or local axes.
        /// </summary>
        public override void EvaluateAndApply(QuaternionOptions options, Tween t, DOGetter<Quaternion> getter, DOSetter<Quaternion> setter, float elapsed, Vector3 startValue, Vector3 changeValue, float duration, bool usingInversePosition)
        {
            startValue += changeValue * IncrementalSteps(t);
            setter(Quaternion.Euler(startValue + changeValue * Eased(t, elapsed, duration)));
        }
    }

    /// <summary>A path of points (the shakes): the eased time runs along segments of given lengths;
    /// the points are offsets from the start value, read when the tween starts.</summary>
    public class Vector3ArrayPlugin : ABSTweenPlugin<Vector3, Vector3[], Vector3ArrayOptions>
    {
        public override Vector3[] ConvertToStartValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t, Vector3 value)
        {
            Vector3[] start = new Vector3[t.endValue.Length];
            for (int i = 0; i < start.Length; i++) start[i] = i == 0 ? value : t.endValue[i - 1];
            return start;
        }
        public override void SetRelativeEndValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t)
        {
            Vector3 origin = t.startValue[0];
            for (int i = 0; i < t.endValue.Length; i++)
            {
                if (i > 0) t.startValue[i] = t.endValue[i - 1];
                t.endValue[i] = origin + t.endValue[i];
            }
        }
        public override void SetChangeValue(TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t)
        {
            t.changeValue = new Vector3[t.endValue.Length];
            for (int i = 0; i < t.endValue.Length; i++) t.changeValue[i] = t.endValue[i] - t.startValue[i];
        }
        public override void EvaluateAndApply(Vector3ArrayOptions options, Tween t, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float elapsed, Vector3[] startValue, Vector3[] changeValue, float duration, bool usingInversePosition)
        {
            float place = Eased(t, elapsed, duration) * duration;
            float sum = 0f;
            int n = options.durations.Length;
            for (int i = 0; i < n; i++)
            {
                float d = options.durations[i];
                if (place > sum + d && i < n - 1) { sum += d; continue; }
                float share = d <= 0f ? 1f : Mathf.Clamp01((place - sum) / d);
                Vector3 v = startValue[i] + changeValue[i] * share;
                if (options.snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
                setter(v);
                return;
            }
        }
    }

    public struct SpiralOptions : IPlugOptions
    {
        public float depth, frequency, speed;
        public SpiralMode mode;
        public bool snapping;
        internal float unit;
        internal Quaternion axisQ;
    }

    /// <summary>DOTween Pro's spiral: the target turns round the axis (the end value), its distance
    /// growing (or growing then shrinking) with the speed, and moves by the depth along the axis.</summary>
    public class SpiralPlugin : ABSTweenPlugin<Vector3, Vector3, SpiralOptions>
    {
        public static readonly Vector3 DefaultDirection = Vector3.forward;
        static SpiralPlugin instance;

        public static ABSTweenPlugin<Vector3, Vector3, SpiralOptions> Get() { return instance ?? (instance = new SpiralPlugin()); }

        public override Vector3 ConvertToStartValue(TweenerCore<Vector3, Vector3, SpiralOptions> t, Vector3 value) { return value; }

        public override void SetRelativeEndValue(TweenerCore<Vector3, Vector3, SpiralOptions> t) { }

        public override void SetChangeValue(TweenerCore<Vector3, Vector3, SpiralOptions> t)
        {
            t.plugOptions.axisQ = FromTo(DefaultDirection, t.endValue);
        }

        static Quaternion FromTo(Vector3 from, Vector3 to)
        {
            Vector3 a = from.normalized, b = to.normalized;
            float dot = Vector3.Dot(a, b);
            if (dot > 0.99999f) return Quaternion.identity;
            if (dot < -0.99999f) return Quaternion.AngleAxis(180f, Vector3.up);
            Vector3 axis = Vector3.Cross(a, b);
            return Quaternion.AngleAxis((float)(Math.Acos(dot) * Mathf.Rad2Deg), axis);
        }

        public override void EvaluateAndApply(SpiralOptions options, Tween t, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float elapsed, Vector3 startValue, Vector3 changeValue, float duration, bool usingInversePosition)
        {
            float e = Eased(t, elapsed, duration);
            float unit = options.mode == SpiralMode.ExpandThenContract && e > 0.5f ? options.speed * duration * (1f - e) : options.speed * duration * e;
            float angle = duration * options.speed * e * options.frequency;
            Vector3 spiral = new Vector3(unit * Mathf.Cos(angle), unit * Mathf.Sin(angle), options.depth * e);
            Vector3 v = options.axisQ * spiral + startValue;
            if (options.snapping) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
            setter(v);
        }
    }
}

namespace DG.Tweening
{
    public enum SpiralMode { Expand, ExpandThenContract }
}
