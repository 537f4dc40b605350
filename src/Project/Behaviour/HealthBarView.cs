/*
 * Shows a health bar by setting this transform's X scale to the given value; for example, 0.5
 * gives half width with Y and Z at 1. Every set shows the bar and restarts a 2-second hide timer,
 * so the bar disappears 2 s after the last change. While it is shown, Update copies the level
 * camera's rotation so the bar faces it.
 */
using System.Collections;
using Assets.Scripts.Project.Entity.Level;
using JetBrains.Annotations;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Behaviour
{
    public class HealthBarView : MonoBehaviour
    {
        public MeshRenderer BarRenderer;
        public float Health
        {
            set
            {
                var scale = Vector3.one;
                scale.x = value;
                transform.localScale = scale;

                _active = true;
                BarRenderer.enabled = true;
                // Stopping the previous timer keeps an older hide from switching the bar off
                // early.
                if (_hideCoroutine != null)
                    StopCoroutine(_hideCoroutine);
                _hideCoroutine = StartCoroutine(Hide());
            }
        }

        [UsedImplicitly]
        private void Start()
        {
            // The bar starts hidden until Health is first set.
            BarRenderer.enabled = false;
        }

        [UsedImplicitly]
        private void Update()
        {
            if (!_active)
                return;

            if (LevelCamera.main == null)
                return;
               
            transform.rotation = LevelCamera.main.transform.rotation;
        }

        private IEnumerator Hide()
        {
            yield return new WaitForSeconds(Duration);
            _active = false;
            BarRenderer.enabled = false;
        }

        private bool _active;

        private Coroutine _hideCoroutine;

        private readonly float Duration = 2f;
    }
}
