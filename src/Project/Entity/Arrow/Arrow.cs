/*
 * Pointer view that its mediator shows or hides. While Target is set, Update turns the From
 * transform toward it every frame, so the pointer follows a moving target.
 */
namespace Assets.Scripts.Project.Entity.Arrow
{
    using JetBrains.Annotations;
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class Arrow : EventView
    {
        public Transform From;
        public Transform Target;
        public Transform DestroyObj;
        public Transform Intel;
        public Transform Exit;
        public Transform ClearWay;
        private Vector3 LookTo;

        public void ActiveArrow(bool active)
        {
            this.gameObject.SetActive(active);
        }

        // Update is called once per frame.
        [UsedImplicitly]
        private void Update()
        {
            if (Target != null)
            {
                From.LookAt(Target);
            }
        }
    }
}
