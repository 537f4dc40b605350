/*
 * Dispatches Completed on its own dispatcher every time any collision with this object ends,
 * whatever the other collider is.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Tire
{
    public class TireView : EventView
    {
        [UsedImplicitly]
        private void OnCollisionExit(Collision collision)
        {
            dispatcher.Dispatch(TireEvent.Completed);
        }
    }
}
