// Stand-in for the DOTween library's static DOTween class: the To tweens, Sequence, the default
// ease, and the operations on every tween with a given target or id (Kill, Pause, Play...).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Ease defaultEaseType = Ease.OutQuad;

        static readonly FloatPlugin floatPlugin = new FloatPlugin();
        static readonly IntPlugin intPlugin = new IntPlugin();
        static readonly Vector2Plugin vector2Plugin = new Vector2Plugin();
        static readonly Vector3Plugin vector3Plugin = new Vector3Plugin();
        static readonly ColorPlugin colorPlugin = new ColorPlugin();
        internal static readonly QuaternionPlugin quaternionPlugin = new QuaternionPlugin();
        internal static readonly Vector3ArrayPlugin vector3ArrayPlugin = new Vector3ArrayPlugin();
        /// <summary>
        /// Seeded with 0, so in this stub every run gives the same sequence of shake offsets.
        /// DOTween draws its shake randomness from UnityEngine.Random instead.
        /// </summary>
        static readonly System.Random shakeRandom = new System.Random(0);

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) { return To(floatPlugin, getter, setter, endValue, duration); }

        public static TweenerCore<int, int, NoOptions> To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) { return To(intPlugin, getter, setter, endValue, duration); }

        /// <summary>
        /// Internal in this stub, so only code in the same assembly can tween a Vector2, Vector3 or
        /// Color through To. DOTween makes these overloads public.
        /// </summary>
        internal static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration) { return To(vector2Plugin, getter, setter, endValue, duration); }

        internal static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) { return To(vector3Plugin, getter, setter, endValue, duration); }

        internal static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) { return To(colorPlugin, getter, setter, endValue, duration); }

        public static TweenerCore<T1, T2, TPlugOptions> To<T1, T2, TPlugOptions>(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration) where TPlugOptions : struct, IPlugOptions
        {
            TweenerCore<T1, T2, TPlugOptions> t = new TweenerCore<T1, T2, TPlugOptions> { tweenPlugin = plugin, getter = getter, setter = setter, endValue = endValue, duration = duration };
            Launch(t);
            return t;
        }

        /// <summary>Tweens only the alpha of a colour.</summary>
        internal static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            Color end = new Color(0, 0, 0, endValue);
            TweenerCore<Color, Color, ColorOptions> t = To(colorPlugin, getter, setter, end, duration);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        /// <summary>A shake: random offsets from the start value, weaker and longer towards the end
        /// when fadeOut, back to the start value at the end.</summary>
        internal static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, float strength, int vibrato, float randomness, bool ignoreZAxis, bool fadeOut)
        {
            return Shake(getter, setter, duration, new Vector3(strength, strength, strength), vibrato, randomness, ignoreZAxis, false, fadeOut);
        }

        /// <summary>Vector based: the offsets keep within the strength of each axis.</summary>
        internal static TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Vector3 strength, int vibrato, float randomness, bool ignoreZAxis, bool vectorBased, bool fadeOut)
        {
            float magnitude = vectorBased ? strength.magnitude : strength.x;
            int count = (int)(vibrato * duration);
            if (count < 2) count = 2;
            float decay = magnitude / count;
            float[] durations = new float[count];
            float sum = 0f;
            for (int i = 0; i < count; i++)
            {
                float d = duration * ((i + 1) / (float)count);
                sum += d;
                durations[i] = d;
            }
            for (int i = 0; i < count; i++) durations[i] *= duration / sum;
            Vector3[] points = new Vector3[count];
            float angle = Next(0f, 360f);
            for (int i = 0; i < count - 1; i++)
            {
                if (i > 0) angle = angle - 180f + Next(-randomness, randomness);
                if (vectorBased)
                {
                    Vector3 to = Quaternion.AngleAxis(Next(-randomness, randomness), Vector3.up) * new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0f);
                    to = new Vector3(ClampMagnitude(to, strength.x).x, ClampMagnitude(to, strength.y).y, ClampMagnitude(to, strength.z).z);
                    points[i] = to.normalized * magnitude;
                    if (fadeOut) magnitude -= decay;
                    strength = ClampMagnitude(strength, magnitude);
                    continue;
                }
                Vector3 p = new Vector3(magnitude * Mathf.Cos(angle * Mathf.Deg2Rad), magnitude * Mathf.Sin(angle * Mathf.Deg2Rad), 0f);
                if (!ignoreZAxis) p = Quaternion.AngleAxis(Next(-randomness, randomness), Vector3.up) * p;
                points[i] = p;
                if (fadeOut) magnitude -= decay;
            }
            points[count - 1] = Vector3.zero;
            TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t = To(vector3ArrayPlugin, getter, setter, points, duration);
            t.plugOptions.durations = durations;
            t.isRelative = true;
            return t;
        }

        static Vector3 ClampMagnitude(Vector3 v, float max) { return v.sqrMagnitude > max * max ? v.normalized * max : v; }

        static float Next(float min, float max) { lock (shakeRandom) return (float)(min + (max - min) * shakeRandom.NextDouble()); }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            Launch(s);
            return s;
        }

        /// <summary>A new tween plays at once (the library's default auto-play).</summary>
        static void Launch(Tween t)
        {
            t.isPlaying = true;
            TweenManager.Add(t);
        }

        /// <summary>Every live tween (not nested in a sequence) whose target or string id is the given object.</summary>
        static List<Tween> Filter(object targetOrId)
        {
            List<Tween> found = new List<Tween>();
            foreach (Tween t in TweenManager.tweens.ToArray())
            {
                if (!t.activeValue || t.isSequenced) continue;
                // Only a target that is the same reference, or a string id equal to the given
                // string, matches here. DOTween also matches int ids and ids of other types, which
                // this stub never finds.
                if (ReferenceEquals(t.target, targetOrId) || (targetOrId is string s && t.stringId == s)) found.Add(t);
            }
            return found;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            List<Tween> found = Filter(targetOrId);
            foreach (Tween t in found) t.DoKill(complete);
            return found.Count;
        }

        /// <summary>Whether a live tween has that target or id.</summary>
        public static bool IsTweening(object targetOrId) { return Filter(targetOrId).Count > 0; }

        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in Filter(targetOrId)) if (t.isPlaying) { t.Pause(); n++; }
            return n;
        }

        public static int Play(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in Filter(targetOrId)) if (!t.isPlaying && (!t.isComplete || t.isBackwards)) { t.Play(); n++; }
            return n;
        }

        public static int PlayForward(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in Filter(targetOrId)) if (t.isBackwards || !t.isComplete) { t.PlayForward(); n++; }
            return n;
        }

        public static int PlayBackwards(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in Filter(targetOrId)) if (!t.isBackwards || t.elapsed > 0f) { t.PlayBackwards(); n++; }
            return n;
        }

        public static int Restart(object targetOrId, bool includeDelay = true)
        {
            List<Tween> found = Filter(targetOrId);
            foreach (Tween t in found) t.Restart(includeDelay);
            return found.Count;
        }
    }
}
