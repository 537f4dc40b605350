/*
 * Leaves the tutorial: resets the game model, sets its grenade count to zero instead of reading
 * the wallet, and swaps the background scene layer for the "intro" scene.
 */
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Model;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LoadTutorialEndCommand : EventCommand
    {
        [Inject]
        public ISceneModel sceneModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        public override void Execute()
        {
            gameModel.Reset();
            gameModel.GrenadeCount = 0;
            
            sceneModel.Clear(SceneLayer.Background);
            sceneModel.LoadScene("intro", SceneLayer.Background, true);
        }
    }
}
