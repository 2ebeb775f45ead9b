// Stand-in for the DOTween library's ShortcutExtensions: the DO... tweens of a Transform (local
// move, scale, local rotate, jump, shake) and the controls by target on any Component (DOKill,
// DOPlayForward, DOPlayBackwards). Each tween has the component as its target.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration);
            t.plugOptions.snapping = snapping;
            return t.SetTarget(target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return LocalAxis(target, new Vector3(endValue, 0, 0), duration, AxisConstraint.X, snapping);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return LocalAxis(target, new Vector3(0, endValue, 0), duration, AxisConstraint.Y, snapping);
        }

        static TweenerCore<Vector3, Vector3, VectorOptions> LocalAxis(Transform target, Vector3 endValue, float duration, AxisConstraint axis, bool snapping)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration);
            t.plugOptions.axisConstraint = axis;
            t.plugOptions.snapping = snapping;
            return t.SetTarget(target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration).SetTarget(target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            TweenerCore<Quaternion, Vector3, QuaternionOptions> t = DOTween.To(DOTween.quaternionPlugin, () => target.localRotation, x => target.localRotation = x, endValue, duration);
            t.plugOptions.rotateMode = mode;
            return t.SetTarget(target);
        }

        /// <summary>Jumps to the end place: X and Z move linearly while Y goes up by the jump
        /// power and back, numJumps times; returned as a Sequence, as the library does.</summary>
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            if (numJumps < 1) numJumps = 1;
            float startPosY = 0f;
            float offsetY = -1f;
            bool offsetYSet = false;
            Sequence s = DOTween.Sequence();
            TweenerCore<Vector3, Vector3, VectorOptions> yTween = DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(0f, jumpPower, 0f), duration / (numJumps * 2));
            yTween.plugOptions.axisConstraint = AxisConstraint.Y;
            yTween.plugOptions.snapping = snapping;
            yTween.SetEase(Ease.OutQuad).SetRelative().SetLoops(numJumps * 2, LoopType.Yoyo).OnStart(() => startPosY = target.localPosition.y);
            TweenerCore<Vector3, Vector3, VectorOptions> xTween = DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(endValue.x, 0f, 0f), duration);
            xTween.plugOptions.axisConstraint = AxisConstraint.X;
            xTween.plugOptions.snapping = snapping;
            TweenerCore<Vector3, Vector3, VectorOptions> zTween = DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(0f, 0f, endValue.z), duration);
            zTween.plugOptions.axisConstraint = AxisConstraint.Z;
            zTween.plugOptions.snapping = snapping;
            s.Append(xTween.SetEase(Ease.Linear)).Join(zTween.SetEase(Ease.Linear)).Join(yTween).SetTarget(target).SetEase(DOTween.defaultEaseType);
            yTween.OnUpdate(() =>
            {
                if (!offsetYSet)
                {
                    offsetYSet = true;
                    offsetY = s.isRelative ? endValue.y : endValue.y - startPosY;
                }
                Vector3 pos = target.localPosition;
                pos.y += offsetY * EaseManager.Evaluate(Ease.OutQuad, yTween.ElapsedPercentage(), 1f, 0f, 0f);
                target.localPosition = pos;
            });
            return s;
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            TweenerCore<Vector3, Vector3[], Vector3ArrayOptions> t = DOTween.Shake(() => target.localPosition, x => target.localPosition = x, duration, strength, vibrato, randomness, true, fadeOut);
            t.plugOptions.snapping = snapping;
            return t.SetTarget(target);
        }

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return DOTween.Shake(() => target.localEulerAngles, x => target.localRotation = Quaternion.Euler(x), duration, strength, vibrato, randomness, false, true, fadeOut).SetTarget(target);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

        public static int DOPlayForward(this Component target) { return DOTween.PlayForward(target); }

        public static int DOPlayBackwards(this Component target) { return DOTween.PlayBackwards(target); }
    }
}
