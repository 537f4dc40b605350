/*
 * Shared state for the current play session: the level camera, running and readiness flags, and
 * counts for team, medals, bullets and grenades. It also holds what the level gained, the star
 * count and the revive and ad flags. Reset returns most of these to defaults and also resets the
 * mission model's current level.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Model;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using UnityEngine;

namespace Assets.Scripts.Project.Model
{
    public class GameModel : IGameModel
    {
        [Inject] public IItemModel itemModel { get; set; }

        [Inject] public IMissionModel missionModel { get; set; }

        [Inject] public IInventoryModel inventoryModel { get; set; }

        public Camera LevelCamera { get; set; }

        public bool LevelRunning { get; set; }

        public bool ShowActiveSellectTrooper { get; set; }

        public bool DraggerRunning { get; set; }

        public bool LevelCameraReady { get; set; }

        public int TeamCount { get; set; }

        public int MedalCount { get; set; }

        public int BulletCount { get; set; }

        public int GrenadeCount { get; set; }

        public PurchaseType RecomendedCurrencyType { get; set; }

        public int GainedBullet { get; set; }

        public int GainedCoin { get; set; }

        /// <summary>
        /// Reset does not touch this list.
        /// </summary>
        public List<int> MedalIndexList { get; set; }

        private int _gainedScore;

        public int GainedScore
        {
            get
            {
                return _gainedScore;
            }
            set
            {
                _gainedScore = value;
            }
        }

        public int GainedMedal { get; set; }

        public int StarCount { get; set; }

        public bool ReviveUsed { get; set; }
        
        public bool AdActive { get; set; }

        /// <summary>
        /// Sets the recommended currency back to Coin and clears counts and flags.
        /// ShowActiveSellectTrooper, MedalIndexList and AdActive keep their values.
        /// </summary>
        public void Reset()
        {
            LevelCamera = null;
            RecomendedCurrencyType = PurchaseType.Coin;
            // Calls into the injected mission model, so Reset needs injection to have finished.
            missionModel.ResetCurrentLevel();
            LevelRunning = false;
            TeamCount = 0;
            MedalCount = 0;
            BulletCount = 0;
            LevelCameraReady = false;
            DraggerRunning = false;
            GrenadeCount = 0; 
            GainedBullet = 0;
            GainedCoin = 0;
            GainedMedal = 0;
            GainedScore = 0;
            StarCount = 0;
            ReviveUsed = false;
        }
    }
}
