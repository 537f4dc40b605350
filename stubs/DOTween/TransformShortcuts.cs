// Stand-in for DOTween's Transform shortcuts (DOMove, DOMoveY, DOLocalMove, DOLocalMoveX/Y,
// DOScale, DORotate, DOLocalRotate, DOLookAt, DOLocalJump) and DOKill on any component: each makes
// a tween with the transform as its target that changes the property from its value when the
// tween starts to the end value.
using UnityEngine;

namespace DG.Tweening
{
    public static partial class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DelegateTweener.Create(target, duration,
                () => start = target.position,
                e => target.position = Vector3.LerpUnclamped(start, endValue, e));
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return DelegateTweener.Create(target, duration,
                () => start = target.position.y,
                e =>
                {
                    Vector3 p = target.position;
                    p.y = start + (endValue - start) * e;
                    target.position = p;
                });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DelegateTweener.Create(target, duration,
                () => start = target.localPosition,
                e => target.localPosition = Vector3.LerpUnclamped(start, endValue, e));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return DelegateTweener.Create(target, duration,
                () => start = target.localPosition.x,
                e =>
                {
                    Vector3 p = target.localPosition;
                    p.x = start + (endValue - start) * e;
                    target.localPosition = p;
                });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return DelegateTweener.Create(target, duration,
                () => start = target.localPosition.y,
                e =>
                {
                    Vector3 p = target.localPosition;
                    p.y = start + (endValue - start) * e;
                    target.localPosition = p;
                });
        }

        // Moves to endValue in numJumps hops, each rising jumpPower above the straight path.
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            // DOTween's DOLocalJump returns a Sequence. This stub returns a single Tweener that
            // does both the move and the hops, so a caller's Sequence-only calls have nothing to
            // act on here.
            Vector3 start = Vector3.zero;
            int jumps = numJumps < 1 ? 1 : numJumps;
            return DelegateTweener.Create(target, duration,
                () => start = target.localPosition,
                e =>
                {
                    Vector3 p = Vector3.LerpUnclamped(start, endValue, e);
                    float hop = e * jumps;
                    float f = hop - Mathf.Floor(hop);
                    if (e >= 1f || e <= 0f)
                    {
                        f = 0f;
                    }
                    float arc = 1f - (2f * f - 1f) * (2f * f - 1f);
                    p.y += jumpPower * arc;
                    target.localPosition = p;
                });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = Vector3.zero;
            return DelegateTweener.Create(target, duration,
                () => start = target.localScale,
                e => target.localScale = Vector3.LerpUnclamped(start, endValue, e));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        // Turns to face the given world point.
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
        {
            Quaternion start = Quaternion.identity;
            Quaternion end = Quaternion.identity;
            return DelegateTweener.Create(target, duration,
                () =>
                {
                    start = target.rotation;
                    Vector3 direction = towards - target.position;
                    end = direction.sqrMagnitude > 0f ? Quaternion.LookRotation(direction) : start;
                },
                e => target.rotation = Quaternion.SlerpUnclamped(start, end, e));
        }

        // Kills every tween whose target is this component; complete: jumps each to its end
        // first (running OnComplete). Returns how many were killed.
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        // Fast: each angle the short way to endValue. WorldAxisAdd / LocalAxisAdd: turns by
        // endValue around the parent's / the object's own axes, whole turns included.
        private static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            Quaternion startRotation = Quaternion.identity;
            Vector3 startEuler = Vector3.zero;
            Vector3 change = Vector3.zero;
            return DelegateTweener.Create(target, duration,
                () =>
                {
                    startRotation = local ? target.localRotation : target.rotation;
                    startEuler = local ? target.localEulerAngles : target.eulerAngles;
                    change = new Vector3(
                        Mathf.DeltaAngle(startEuler.x, endValue.x),
                        Mathf.DeltaAngle(startEuler.y, endValue.y),
                        Mathf.DeltaAngle(startEuler.z, endValue.z));
                },
                e =>
                {
                    Quaternion value;
                    switch (mode)
                    {
                        case RotateMode.WorldAxisAdd:
                            value = Quaternion.Euler(endValue * e) * startRotation;
                            break;
                        case RotateMode.LocalAxisAdd:
                            value = startRotation * Quaternion.Euler(endValue * e);
                            break;
                        default:
                            value = Quaternion.Euler(startEuler + change * e);
                            break;
                    }
                    if (local)
                    {
                        target.localRotation = value;
                    }
                    else
                    {
                        target.rotation = value;
                    }
                });
        }
    }
}
