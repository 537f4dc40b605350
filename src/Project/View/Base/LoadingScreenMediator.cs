/*
 * On registration, the top bar is sent an empty element array, then Unity is told to unload assets
 * that nothing references any longer.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.View.TopBar;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Base
{
    public class LoadingScreenMediator : EventMediator
    {
        [Inject] public LoadingScreenView view { get; set; }

        public override void OnRegister()
        {
            dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[0]);
            Resources.UnloadUnusedAssets();
        }
    }
}
