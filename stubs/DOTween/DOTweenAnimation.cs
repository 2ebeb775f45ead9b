// Stand-in for DOTween Pro's DOTweenAnimation: a component that a scene sets up with an animation
// (type, end value, duration, delay, ease, loops); it creates its tween on Awake (or on Start when
// it was set up after Awake), with its GameObject as target, paused unless autoPlay, and controls
// it by that target (DOPlay, DOPause, DOPlayForward, DORestart).
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType { None, LocalMove, LocalRotate, Scale, Color, Fade }

    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public Component target;
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool isRelative;
        public bool isIndependentUpdate;
        public bool autoPlay = true;
        public bool autoKill = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Color endValueColor = Color.white;
        [System.NonSerialized] public Tween tween;

        void Awake() { CreateTween(); }

        void Start()
        {
            if (tween == null) CreateTween();
        }

        void OnDestroy()
        {
            if (tween.IsActive()) tween.Kill();
            tween = null;
        }

        void CreateTween()
        {
            Component t = target != null ? target : transform;
            switch (animationType)
            {
                case DOTweenAnimationType.LocalMove: tween = t.transform.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalRotate: tween = t.transform.DOLocalRotate(endValueV3, duration); break;
                case DOTweenAnimationType.Scale: tween = t.transform.DOScale(endValueV3, duration); break;
                case DOTweenAnimationType.Color:
                case DOTweenAnimationType.Fade:
                    CanvasGroup group = t as CanvasGroup ?? t.GetComponent<CanvasGroup>();
                    Graphic graphic = t as Graphic ?? t.GetComponent<Graphic>();
                    if (animationType == DOTweenAnimationType.Fade && group != null) tween = group.DOFade(endValueFloat, duration);
                    else if (graphic != null) tween = animationType == DOTweenAnimationType.Fade ? graphic.DOFade(endValueFloat, duration) : graphic.DOColor(endValueColor, duration);
                    break;
            }
            if (tween == null) return;
            tween.SetTarget(gameObject).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill).SetEase(easeType).SetRelative(isRelative).SetUpdate(isIndependentUpdate)
                .OnKill(() => tween = null);
            if (!autoPlay) tween.Pause();
        }

        public void DOPlay() { DOTween.Play(gameObject); }

        public void DOPause() { DOTween.Pause(gameObject); }

        public void DOPlayForward() { DOTween.PlayForward(gameObject); }

        /// <summary>Restarts the tween; fromHere makes a relative tween start again from the current place.</summary>
        public void DORestart(bool fromHere)
        {
            if (tween == null) return;
            if (fromHere && isRelative)
            {
                tween.Kill();
                CreateTween();
            }
            DOTween.Restart(gameObject);
        }
    }
}
