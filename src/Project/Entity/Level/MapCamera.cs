/*
 * Sets this camera to render into a 512x512 ARGB32 texture with no depth buffer, made in Awake.
 * Both are published through static fields so other code can display the map. SetEnabled switches
 * rendering on or off through the static camera.
 */
using Facebook.Unity;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Level
{
    public class MapCamera : EventView
    {
        public static Camera main;
        public static RenderTexture RTexture;
        [UsedImplicitly]
        protected override void Awake()
        {
            base.Awake();
            main = GetComponent<Camera>();
            RTexture = new RenderTexture(512, 512, 0, RenderTextureFormat.ARGB32);
            RTexture.Create();
            main.targetTexture = RTexture;
        }

        [UsedImplicitly]
        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Frees the texture this camera rendered into; a newer map camera has its own.
            Destroy(GetComponent<Camera>().targetTexture);
        }

        public void SetEnabled(bool state)
        {
            // Does nothing until some MapCamera has run Awake.
            if (main == null) return;
            main.enabled = state;
        }
    }
}
