/*
 * Adds DOSpiral extension methods that start a DOTween tween driven by SpiralPlugin, moving a
 * Transform by local position or a Rigidbody by MovePosition. Each method normalises its speed and
 * axis arguments, creates the tween with the axis as its end value, copies the remaining settings
 * into the plugin options and returns the tweener.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTweenProShortcuts
	{
		static DOTweenProShortcuts()
		{
			SpiralPlugin spiralPlugin = new SpiralPlugin();
		}

		public static Tweener DOSpiral(this Transform target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.Expand, float speed = 1f, float frequency = 10f, float depth = 0f, bool snapping = false)
		{
			// A speed near zero is replaced by 1, so the call never starts a motionless spiral.
			if (Mathf.Approximately(speed, 0f))
			{
				speed = 1f;
			}
			// A missing or zero axis falls back to Vector3.forward, since the axis is handed to
			// the plugin as the end value.
			if (axis == null || axis == Vector3.zero)
			{
				axis = new Vector3?(Vector3.forward);
			}
			TweenerCore<Vector3, Vector3, SpiralOptions> tweenerCore = DOTween.To(SpiralPlugin.Get(), () => target.localPosition, delegate(Vector3 x)
			{
				target.localPosition = x;
			}, axis.Value, duration).SetTarget(target);
			tweenerCore.plugOptions.mode = mode;
			tweenerCore.plugOptions.speed = speed;
			tweenerCore.plugOptions.frequency = frequency;
			tweenerCore.plugOptions.depth = depth;
			tweenerCore.plugOptions.snapping = snapping;
			return tweenerCore;
		}

		public static Tweener DOSpiral(this Rigidbody target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.Expand, float speed = 1f, float frequency = 10f, float depth = 0f, bool snapping = false)
		{
			if (Mathf.Approximately(speed, 0f))
			{
				speed = 1f;
			}
			if (axis == null || axis == Vector3.zero)
			{
				axis = new Vector3?(Vector3.forward);
			}
			// Reads world position but writes through MovePosition, so the motion goes through the
			// physics engine instead of a direct position assignment.
			TweenerCore<Vector3, Vector3, SpiralOptions> tweenerCore = DOTween.To(SpiralPlugin.Get(), () => target.position, new DOSetter<Vector3>(target.MovePosition), axis.Value, duration).SetTarget(target);
			tweenerCore.plugOptions.mode = mode;
			tweenerCore.plugOptions.speed = speed;
			tweenerCore.plugOptions.frequency = frequency;
			tweenerCore.plugOptions.depth = depth;
			tweenerCore.plugOptions.snapping = snapping;
			return tweenerCore;
		}
	}
}
