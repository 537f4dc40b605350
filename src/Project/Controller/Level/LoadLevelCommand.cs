/*
 * Starts a level: resets the per-run game model, seeds its grenade count from the wallet, replaces
 * whatever sits in the background scene layer with the current level's scene and sends a tracking
 * event.
 */
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;

namespace Assets.Scripts.Project.Controller.Level
{
    public class LoadLevelCommand : EventCommand
    {
        [Inject]
        public ISceneModel sceneModel { get; set; }

        [Inject]
        public IMissionModel missionModel { get; set; }

        [Inject]
        public IGameModel gameModel { get; set; }

        [Inject]
        public IInventoryModel inventoryModel { get; set; }

        [Inject]
        public IWalletModel walletModel { get; set; }

        [Inject]
        public ITrackingService trackingService { get; set; }

        public override void Execute()
        {
            gameModel.Reset();
            // Reset runs first so this value is not cleared; the count is the wallet's grenade
            // balance at level start.
            gameModel.GrenadeCount = walletModel.GetBalance(CurrencyType.Grenade);

            sceneModel.Clear(SceneLayer.Background);
            // The scene name is "level" plus the level id, so id 1000 gives "level1000".
            sceneModel.LoadScene("level" + missionModel.CurrentLevel.Id, SceneLayer.Background, true);

            trackingService.Event("Level", "Start", missionModel.CurrentLevel.Id.ToString());
        }
    }
}
