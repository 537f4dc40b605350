/*
 * Shrinks and fades out a blood decal's shadow projector, then destroys the decal. Start caches
 * the ShadowProjector, and Init starts two tweens that each wait 8 seconds and then, over 8
 * seconds with an InQuart ease, drive ShadowSize and ShadowOpacity to 0; when the opacity tween
 * completes, it destroys the GameObject.
 */
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour
{
    public class BloodAbsorber : MonoBehaviour
    {
        private const float Delay = 8;
        private const float Duration = 8;
        private ShadowProjector _blood;
        
        protected void Start()
        {
            _blood = GetComponent<ShadowProjector>();
        }
        
        /// <summary>
        /// Init must run after Start, because the getters and setters the tweens use read the
        /// projector cached there.
        /// </summary>
        public void Init()
        {
            DOTween.To(SizeGetter,
                SizeSetter, 0, Duration).SetEase(Ease.InQuart).SetDelay(Delay).SetAutoKill();
            DOTween.To(OpacityGetter,
                OpacitySetter, 0, Duration).SetEase(Ease.InQuart).SetAutoKill().SetDelay(Delay).OnComplete(delegate
                {
                    if (gameObject != null)
                    {
                        Destroy(gameObject);
                    };

                });
        }

        private void SizeSetter(float pNewValue)
        {
            _blood.ShadowSize = pNewValue;
        }

        private float SizeGetter()
        {
            return _blood.ShadowSize;
        }

        private void OpacitySetter(float pNewValue)
        {
            _blood.ShadowOpacity = pNewValue;
        }

        private float OpacityGetter()
        {
            return _blood.ShadowOpacity;
        }
    }
}
