/*
 * Pulses a speech bubble with DOTween scale tweens. Open and Close kill running tweens first, so
 * Close stops the repeating pulse and Open restarts it once the bubble has grown in.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.View.Team
{
    public class SpeechBubble : MonoBehaviour
    {
        [UsedImplicitly]
        private void Start()
        {
            Animate();
        }

        private void Animate()
        {
            transform.DOScale(Vector3.one * 0.8f, 0.3F).SetEase(Ease.InQuad).SetDelay(1);
            // This tween starts at 1.3 s, just as the 0.3 s shrink ends, and its completion runs
            // Animate again, so one pulse cycle lasts 2.3 s.
            transform.DOScale(Vector3.one, 1F).SetEase(Ease.OutElastic).SetDelay(1.3F).OnComplete(Animate);
        }

        public void Close()
        {
            transform.DOKill();
            transform.DOScale(Vector3.zero, 0.3F).SetEase(Ease.InBack);
        }

        public void Open()
        {
            transform.DOKill();
            transform.DOScale(Vector3.one, 0.9F).SetEase(Ease.OutBack).SetDelay(0.9F).OnComplete(Animate);
        }
    }
}
