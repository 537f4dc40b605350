/*
 * Counts direct children named exactly Hostage into Count at Start; the mediator then lowers Count
 * once for each hostage death.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Hostage
{
    public class HostageManager : EventView
    {
        public int Count;
        public int RescueCount;

        protected override void Start()
        {
            base.Start();
            foreach (Transform child in transform)
            {
                if (child.gameObject.name == "Hostage")
                    Count++;
            }
        }
    }
}
