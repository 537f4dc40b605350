/*
 * Keeps the player's profile objects and the XP and score tables used to level the player. Either
 * table-loading Load overload fills the tables once, from the PlayerData asset or from server
 * groups. Reset clears that once-only guard and sets up a fresh default profile. Load(PlayerVo)
 * swaps in a saved profile and resolves its trooper, item and result keys through the injected
 * models, so those models must already be loaded. XP changes and level-ups are announced through
 * the dispatcher.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Model;
using Assets.Scripts.Core.Model.Vo;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Localization;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Player
{
    [Serializable]
    public class PlayerModel : IPlayerModel, IBasePlayerModel
    {
        /// <summary>
        /// Injected services are marked NonSerialized, so serializing the model leaves them out.
        /// </summary>
        [NonSerialized]
        private IEventDispatcher _dispatcher;
        [NonSerialized]
        private IMissionModel _missionModel;
        [NonSerialized]
        private ITrooperModel _trooperModel;
        [NonSerialized]
        private IItemModel _itemModel;
        [NonSerialized]
        private ILocalizationService _localizationService;
        [NonSerialized]
        private IWalletModel _walletModel;
        /// <summary>
        /// XP thresholds indexed by player level; the entry at Level holds the total, cumulative XP
        /// that ends that level.
        /// </summary>
        private List<UpgradeVo> _upgradeVos;
        /// <summary>
        /// Guards both table-loading overloads; Reset clears it so they can run again.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Score per ScoreType, filled by either table load; a duplicate type makes the load throw.
        /// </summary>
        private Dictionary<ScoreType, int> _scoreMultiplier;
        

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher
        {
            get { return _dispatcher; }
            set { _dispatcher = value; }
        }

        [Inject]
        public IMissionModel missionModel
        {
            get { return _missionModel; }
            set { _missionModel = value; }
        }

        [Inject]
        public ITrooperModel trooperModel
        {
            get { return _trooperModel; }
            set { _trooperModel = value; }
        }

        [Inject]
        public IItemModel itemModel
        {
            get { return _itemModel; }
            set { _itemModel = value; }
        }

        [Inject]
        public ILocalizationService localizationService
        {
            get { return _localizationService; }
            set { _localizationService = value; }
        }

        [Inject]
        public IWalletModel walletModel
        {
            get { return _walletModel; }
            set { _walletModel = value; }
        }

        public ISettingsVo Settings { get; set; }
        public ExtraSettingsVo ExtraSettings { get; set; }
        public StatsVo Stats { get; set; }
        public UserVo User { get; set; }
        public PlayerVo Player { get; set; }
        public bool IsNewUser { get; set; }

        /// <summary>
        /// An empty upgrade list logs a warning and returns before the score table is built,
        /// leaving _loaded false and sending no XpChanged.
        /// </summary>
        public void Load()
        {
            if (_loaded)
            {
                return;
            }

            PlayerDataObject playerDataSo = Resources.Load<PlayerDataObject>("PlayerData");


            _upgradeVos = playerDataSo.List;
            if (_upgradeVos.Count == 0)
            {
                Debug.LogWarning("No player upgrade found!");
                return;
            }
            _scoreMultiplier = new Dictionary<ScoreType, int>();
            foreach (ScoreVo scoreVo in playerDataSo.ScoreMultipliers)
            {
                _scoreMultiplier.Add(scoreVo.Type, scoreVo.Score);
            }

            dispatcher.Dispatch(PlayerEvent.XpChanged);
            _loaded = true;
        }

        /// <summary>
        /// Builds the threshold list from the server XP list in order, copying only Xp into each
        /// new UpgradeVo, then builds the score table and stores the settings. Unlike Load(), it
        /// accepts an empty XP list.
        /// </summary>
        public void Load(XpGroupVo xpData, ScoreGroupVo scoreData, SettingsVo settings)
        {
            if (_loaded)
            {
                return;
            }

            _upgradeVos = new List<UpgradeVo>();
            for (int i = 0; i < xpData.XpList.Count; i++)
            {
                UpgradeVo upgradeVo = new UpgradeVo();
                upgradeVo.Xp = xpData.XpList[i].Xp;
                _upgradeVos.Add(upgradeVo);
            }


            _scoreMultiplier = new Dictionary<ScoreType, int>();
            foreach (ScoreVo scoreVo in scoreData.ScoreList)
            {
                _scoreMultiplier.Add(scoreVo.Type, scoreVo.Score);
            }

            Settings = settings;

            dispatcher.Dispatch(PlayerEvent.XpChanged);
            _loaded = true;
        }

        /// <summary>
        /// Not guarded by _loaded, so each call replaces Player and resolves its references again.
        /// Init runs on each trooper after its Trooper is assigned, and an unknown result level id
        /// leaves that result's Level null.
        /// </summary>
        public void Load(PlayerVo player)
        {
            Player = player;

            for (int i = 0; i < Player.UserTroopers.Count; i++)
            {
                Player.UserTroopers[i].Trooper = trooperModel.GetByKey(Player.UserTroopers[i].TrooperKey);
                Player.UserTroopers[i].Init();
            }

            for (int i = 0; i < Player.Inventory.Count; i++)
            {
                Player.Inventory[i].Item = this.itemModel.GetByKey(Player.Inventory[i].ItemKey);
            }

            for (int i = 0; i < Player.Results.Count; i++)
            {
                Player.Results[i].Level = missionModel.GetLevelById(Player.Results[i].LevelId);
            }

            dispatcher.Dispatch(PlayerEvent.XpChanged);
        }

        /// <summary>
        /// Creates default settings and an empty level-1 profile with no troopers, items or
        /// results. The language comes from the localization service's default when one is
        /// injected, and is "en" otherwise. The XP and score tables are kept until the next Load
        /// replaces them.
        /// </summary>
        public void Reset()
        {
            _loaded = false;

            Settings = new SettingsVo()
            {
                Music = 1.0f,
                Quality = (short)QualitySettings.GetQualityLevel(),
                Effects = 0.8f,
                Language = "en"
            };

            if (localizationService != null)
            {
                Settings.Language = localizationService.GetDefaultLanguageCode();
            }


            Stats = new StatsVo();
            User = new UserVo();
            Player = new PlayerVo()
            {
                UserTroopers = new List<PlayerTrooperVo>(),
                Inventory = new List<InventoryVo>(),
                Wallet = new WalletVo(),
                Results = new List<ResultVo>(),
                Level = 1,
                LastLevelId = 1,
                Xp = 0
            };
            ExtraSettings = new ExtraSettingsVo();
        }

        /// <summary>
        /// Linear search by TrooperKey; returns null when the player lacks that trooper, so
        /// TrooperLevelUp needs a key the player owns.
        /// </summary>
        public PlayerTrooperVo GetTrooperVoByKey(string key)
        {
            foreach (PlayerTrooperVo userTrooperVo in Player.UserTroopers)
            {
                if (userTrooperVo.TrooperKey == key)
                {
                    return userTrooperVo;
                }
            }

            return null;
        }

        /// <summary>
        /// Total XP that ends the current level; with thresholds [0, 100, 250] and level 2 this is
        /// 250.
        /// </summary>
        public int GetRequiredXp()
        {
            return _upgradeVos[Player.Level].Xp;
        }

        public void TrooperLevelUp(string trooperKey, SkillValueType type)
        {
            PlayerTrooperVo trooperVo = GetTrooperVoByKey(trooperKey);
            trooperVo.UpgradeSkillLevel(type);
        }

        public void LevelUp()
        {
            Player.Level++;
            dispatcher.Dispatch(GamePlayEvent.LevelUp);
        }

        /// <summary>
        /// XP is cumulative and is not reduced on level-up. The threshold is checked once, so one
        /// call raises Level by at most one. XpChanged is sent after any LevelUp event.
        /// </summary>
        public void UpdateXp(float xp)
        {
            Player.Xp += xp;

            if (Player.Xp >= _upgradeVos[Player.Level].Xp)
            {
                LevelUp();
            }

            dispatcher.Dispatch(PlayerEvent.XpChanged);
        }

        /// <summary>
        /// Progress within the current level: with thresholds [0, 100, 250], level 2 and 150 XP
        /// gives (150 - 100) / (250 - 100) * 100 = 33.3. At level 1 the lower bound is 0.
        /// </summary>
        public float GetCurrentXpPercentage()
        {
            int lastXp = Player.Level > 1 ? _upgradeVos[Player.Level - 1].Xp : 0;

            int requiredXp = GetRequiredXp();
            return ((Player.Xp - lastXp) / (requiredXp - lastXp)) * 100;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a type that is not in the loaded score table.
        /// </summary>
        public int GetScoreByType(ScoreType type)
        {
            return _scoreMultiplier[type];
        }
    }
}
