// Stand-in for the Spine runtime's Unity components (namespace Spine.Unity): SkeletonAnimation (a
// skeleton in the scene) and SkeletonGraphic (a skeleton in the UI, a MaskableGraphic). Each holds
// an AnimationState (and SkeletonAnimation a Skeleton) and advances the AnimationState in its
// Update by the frame's scaled time, as the runtime does.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [NonSerialized] Spine.AnimationState state;
        [NonSerialized] Skeleton skeleton;

        public Spine.AnimationState AnimationState { get { Initialize(); return state; } }

        public Skeleton Skeleton { get { Initialize(); return skeleton; } }

        void Initialize()
        {
            if (state != null) return;
            state = new Spine.AnimationState();
            skeleton = new Skeleton();
        }

        void Update() { AnimationState.Update(Time.deltaTime); }
    }

    public class SkeletonGraphic : MaskableGraphic
    {
        [NonSerialized] Spine.AnimationState state;

        public Spine.AnimationState AnimationState { get { return state ?? (state = new Spine.AnimationState()); } }

        void Update() { AnimationState.Update(Time.deltaTime); }
    }
}
