/*
 * Pickup view: on Start it shows only the model matching its Type. The first contact from a
 * Trooper-tagged collider dispatches Collected with that Type, then destroys the pickup.
 */
using Assets.Scripts.Project.Enums;
using UnityEngine;
using strange.extensions.mediation.impl;
using JetBrains.Annotations;

namespace Assets.Scripts.Project.Entity.Level
{
    [System.Serializable]
    public class Collectible : EventView
    {
        public bool Bought { get; set; }

        public CollectibleType Type;
        public GameObject[] CollelectModels;

        private bool _isCollect;
        public string Id;

        protected override void Start()
        {
            base.Start();
            UpdateModel();
        }

        public void UpdateModel()
        {
            foreach (var item in CollelectModels)
            {
                item.SetActive(false);
            }

            // An enum's GetHashCode gives its underlying value, so a type with value 1 shows
            // element 0. The enum's values and the array order must line up.
            CollelectModels[Type.GetHashCode() - 1].SetActive(true);
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            // Destroy takes effect only at the end of the frame, so _isCollect stops a second
            // trigger in the same frame from collecting again.
            if (other.tag == "Trooper" && !_isCollect)
            {
                _isCollect = true;
                dispatcher.Dispatch(CollectibleEvent.Collected, Type);
                Destroy(gameObject);
            }
        }

        [UsedImplicitly]
        void OnDrawGizmos()
        {
            Gizmos.DrawIcon(transform.position, "collectible.png",false);
        }
    }
}
