/*
 * Exposes the loading bar Image to the inspector, and its Start only runs the base view's start.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Base
{
    public class LoadingScreenView : EventView
    {
        public Image Bar;

        protected override void Start()
        {
            base.Start();
        }
    }
}
