/*
 * Billboard for a captain icon: Show and Hide switch both the renderer and an active flag on or
 * off. While the icon is active, Update copies LevelCamera.main's rotation every frame so the icon
 * faces the same way as the camera, and it skips frames with no main camera.
 */
using Assets.Scripts.Project.Entity.Level;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour
{ 
    public class CaptainIconView : MonoBehaviour
    {
        private bool _active;
        public MeshRenderer CaptainIcon;

        [UsedImplicitly]
        void Update()
        {
            if (!_active)
            {
                return;
            }

            if (LevelCamera.main == null) return;

            transform.rotation = LevelCamera.main.transform.rotation;

        }

        public void Hide()
        {
            _active = false;
            CaptainIcon.enabled = false;
        }

        public void Show()
        {
            _active = true;
            CaptainIcon.enabled = true;
        }
    }
}
