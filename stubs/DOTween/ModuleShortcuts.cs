// Stand-in for DOTween's UI, TextMeshPro and Camera shortcuts: RectTransform.DOAnchorPos /
// DOAnchorPosY (anchoredPosition), Image.DOFillAmount, TMP_Text.DOFade (the color's alpha) and
// Camera.DOShakePosition (the camera transform's localPosition shakes around where it was and
// settles back there).
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = Vector2.zero;
            return DelegateTweener.Create(target, duration,
                () => start = target.anchoredPosition,
                e => target.anchoredPosition = new Vector2(
                    start.x + (endValue.x - start.x) * e,
                    start.y + (endValue.y - start.y) * e));
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float start = 0f;
            return DelegateTweener.Create(target, duration,
                () => start = target.anchoredPosition.y,
                e =>
                {
                    Vector2 p = target.anchoredPosition;
                    p.y = start + (endValue - start) * e;
                    target.anchoredPosition = p;
                });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float end = Mathf.Clamp01(endValue);
            float start = 0f;
            return DelegateTweener.Create(target, duration,
                () => start = target.fillAmount,
                e => target.fillAmount = start + (end - start) * e);
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            float start = 0f;
            return DelegateTweener.Create(target, duration,
                () => start = target.color.a,
                e =>
                {
                    Color c = target.color;
                    c.a = start + (endValue - start) * e;
                    target.color = c;
                });
        }
    }

    public static partial class ShortcutExtensions
    {
        // Jumps about vibrato times a second to random offsets up to strength away (shrinking to
        // nothing over the shake when fadeOut), then comes back to the start.
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            Vector3 origin = Vector3.zero;
            List<Vector3> points = new List<Vector3>();
            Tweener tweener = DelegateTweener.Create(target, duration,
                () =>
                {
                    origin = target.transform.localPosition;
                    int count = Mathf.Max(1, (int)(vibrato * duration));
                    points.Clear();
                    points.Add(Vector3.zero);
                    for (int i = 0; i < count; i++)
                    {
                        float size = fadeOut ? strength * (count - i) / count : strength;
                        // The randomness argument is ignored, and each point takes a fully random
                        // direction. DOTween instead uses randomness as the most degrees a shake's
                        // direction may turn from the one before, so 0 shakes along one line.
                        points.Add(Random.insideUnitSphere.normalized * size);
                    }
                    points.Add(Vector3.zero);
                },
                e =>
                {
                    float f = Mathf.Clamp01(e) * (points.Count - 1);
                    int index = Mathf.Min((int)f, points.Count - 2);
                    Vector3 offset = Vector3.LerpUnclamped(points[index], points[index + 1], f - index);
                    target.transform.localPosition = origin + offset;
                });
            return tweener.SetEase(Ease.Linear);
        }
    }
}
