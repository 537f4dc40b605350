/*
 * Moves to the level screen: shows the loading screen, then after a one-second wait clears the
 * background scene layer and switches to LevelScreen. The wait runs as a coroutine on the context
 * view, and the command stays retained until it ends.
 */
using System.Collections;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;

using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Core.Manager.Scene;

namespace Assets.Scripts.Project.Controller.Lobby
{
    public class OpenMissionScreenCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public ISceneModel sceneModel { get; set; }

        public override void Execute()
        {
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LoadingScreen");
            // The coroutine is hosted by the ContextView component on the context object.
            var monoBehaviour = contextView.GetComponent<ContextView>();
            // Kept alive for the coroutine; StartMission releases it.
            Retain();
            monoBehaviour.StartCoroutine(StartMission());
        }

        private IEnumerator StartMission()
        {
            yield return new WaitForSeconds(1F);
            sceneModel.Clear(SceneLayer.Background);
            dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LevelScreen");
            Release();
        }
    }
}
