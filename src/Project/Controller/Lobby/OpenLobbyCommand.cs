/*
 * Empties the background scene layer and loads the "lobby" scene into it.
 */
using Assets.Scripts.Core.Manager.Scene;

using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Lobby
{
    public class OpenLobbyCommand : EventCommand
    {
        [Inject]
        public ISceneModel sceneModel { get; set; }

        public override void Execute()
        {
            sceneModel.Clear(SceneLayer.Background);
            sceneModel.LoadScene("lobby", SceneLayer.Background, true);
        }
    }
}
