// Stand-in for UnityEngine.Camera and Screen: a camera is a plain pinhole (or orthographic)
// projection from its transform over the screen (or its target texture); Camera.main is the first
// enabled camera tagged "MainCamera". The screen is 1920x1080 until SetResolution changes it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private float? aspectOverride;

        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float farClipPlane { get; set; } = 1000f;

        public RenderTexture targetTexture { get; set; }

        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                List<Camera> cameras = new List<Camera>();
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.isActiveAndEnabled)
                    {
                        cameras.Add(camera);
                    }
                }
                return cameras.ToArray();
            }
        }

        /// <summary>
        /// The whole screen or target texture; Unity also scales this by the camera's viewport
        /// rectangle, which this stub lacks.
        /// </summary>
        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return aspectOverride ?? (pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f); }
            set { aspectOverride = value; }
        }

        // ---- projections ----

        // Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
        private float HalfHeight
        {
            get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = HalfHeight;
            float halfWidth = halfHeight * aspect;
            float scale = orthographic ? 1f : (Math.Abs(local.z) > 1e-9f ? 1f / local.z : 0f);
            return new Vector3(
                local.x * scale / halfWidth * 0.5f + 0.5f,
                local.y * scale / halfHeight * 0.5f + 0.5f,
                local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * pixelWidth, viewport.y * pixelHeight, viewport.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        // The ray starts on the near plane, as in Unity.
        public Ray ViewportPointToRay(Vector3 position)
        {
            float halfHeight = HalfHeight;
            float halfWidth = halfHeight * aspect;
            float sx = position.x * 2f - 1f;
            float sy = position.y * 2f - 1f;
            Quaternion rotation = transform.rotation;
            if (orthographic)
            {
                Vector3 origin = transform.position + rotation * new Vector3(sx * halfWidth, sy * halfHeight, nearClipPlane);
                return new Ray(origin, rotation * Vector3.forward);
            }
            Vector3 local = new Vector3(sx * halfWidth, sy * halfHeight, 1f);
            return new Ray(transform.position + rotation * (local * nearClipPlane), rotation * local);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }

        // Whether a world point falls inside this camera's view volume.
        internal bool Sees(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f;
        }
    }

    public static class Screen
    {
        private const int DefaultWidth = 1920;
        private const int DefaultHeight = 1080;

        static Screen()
        {
            Engine.Resetting += () => SetResolution(DefaultWidth, DefaultHeight, true);
        }

        public static int width { get; private set; } = DefaultWidth;

        public static int height { get; private set; } = DefaultHeight;

        /// <summary>
        /// fullscreen is ignored here and the size changes at once; Unity also sets full-screen
        /// mode and applies the switch when the current frame ends.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }
}
