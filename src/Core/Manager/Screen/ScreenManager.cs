using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.Manager.Screen
{
    /// <summary>
    /// Holds the places screens and panels are put under, and the loader shown between screens.
    /// ScreenManagerMediator does the swapping.
    /// </summary>
    public class ScreenManager : EventView
    {
        public Transform ScreenContainer;
        public Transform PanelContainer;
        public GameObject Loader;

        public void ShowLoader()
        {
            Loader.SetActive(true);
        }

        public void HideLoader()
        {
            Loader.SetActive(false);
        }
    }
}
