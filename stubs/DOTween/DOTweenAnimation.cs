// Stand-in for DOTween Pro's DOTweenAnimation: a component set up in the prefab (animationType,
// endValueV3, duration, delay, easeType, loops, loopType, isRelative, isFrom, autoPlay, autoKill)
// that tweens its own transform. It makes its tween on Start (paused unless autoPlay); DORestart
// plays it again from the beginning (making it anew if it was killed), DOPlay resumes it.
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public enum AnimationType
        {
            None,
            Move,
            LocalMove,
            Rotate,
            LocalRotate,
            Scale
        }

        public AnimationType animationType = AnimationType.None;
        public Vector3 endValueV3;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public bool isRelative;
        public bool isFrom;
        public bool autoPlay = true;
        public bool autoKill = true;

        public Tween tween;

        private void Start()
        {
            if (tween == null)
            {
                CreateTween(autoPlay);
            }
        }

        public void DORestart()
        {
            if (tween == null || !tween.active)
            {
                CreateTween(true);
                return;
            }
            tween.Restart();
        }

        public void DOPlay()
        {
            if (tween == null)
            {
                CreateTween(true);
                return;
            }
            if (tween.active && !tween.isComplete)
            {
                tween.isPlaying = true;
            }
        }

        private void OnDestroy()
        {
            tween?.KillNow(false);
        }

        private void CreateTween(bool play)
        {
            tween = null;
            Transform t = transform;
            switch (animationType)
            {
                case AnimationType.Move:
                    tween = Make(() => t.position, v => t.position = v);
                    break;
                case AnimationType.LocalMove:
                    tween = Make(() => t.localPosition, v => t.localPosition = v);
                    break;
                case AnimationType.Rotate:
                    tween = Make(() => t.eulerAngles, v => t.rotation = Quaternion.Euler(v));
                    break;
                case AnimationType.LocalRotate:
                    tween = Make(() => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v));
                    break;
                case AnimationType.Scale:
                    tween = Make(() => t.localScale, v => t.localScale = v);
                    break;
                default:
                    return;
            }
            tween.SetEase(easeType).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill);
            tween.isPlaying = play;
        }

        // From the current value to endValueV3 (or by it, when relative); isFrom swaps the ends.
        private Tweener Make(DOGetter<Vector3> getter, DOSetter<Vector3> setter)
        {
            Vector3 from = Vector3.zero;
            Vector3 to = Vector3.zero;
            return DelegateTweener.Create(transform, duration,
                () =>
                {
                    Vector3 current = getter();
                    Vector3 other = isRelative ? current + endValueV3 : endValueV3;
                    from = isFrom ? other : current;
                    to = isFrom ? current : other;
                },
                e => setter(Vector3.LerpUnclamped(from, to, e)));
        }
    }
}
