/*
 * Extraction-point view whose model stays hidden until Show activates it. In the editor it draws a
 * red wire sphere of radius 2.
 */
using Assets.Scripts.Project.Model;
using JetBrains.Annotations;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class ExtractionPoint : EventView
    {
        public GameObject Model;

        [UsedImplicitly]
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(transform.position, 2);
        }

        public void Show()
        {
            Model.SetActive(true);
        }
    }
}
