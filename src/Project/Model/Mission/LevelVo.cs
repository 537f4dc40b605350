/*
 * Serializable definition of one level: ids, the next level, trooper limit, cost, type, XP,
 * rewards, quests, star limits, grenade count, medal multiplier, environment, suit style, slot and
 * terrain key. JsonProperty maps Type, Environment and SuitStyle to their JSON names, and Mission
 * is left out of serialization.
 */
using System;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class LevelVo
    {
        public int Id;

        public int MissionId;

        public int NextLevelId;

        public int MaxTrooper;

        public CurrencyVo Cost;

        [JsonProperty(PropertyName = "MissionLevelType")]
        public MissionLevelType Type;

        public float Xp;

        public RewardVo[] RewardList;

        /// <summary>
        /// QuestManagerMediator keeps the non-null entries and orders them by each quest's Order,
        /// not by array position.
        /// </summary>
        public QuestVo[] QuestList;

        public int StarDownLimit;

        public int StarUpLimit;

        public int GrenadeCount;

        public int MedalMultiplier;
        
        [JsonProperty(PropertyName = "EnvironmentType")]
        public EnvironmentType Environment;

        [JsonProperty(PropertyName = "SuitStyle")]
        public SuitStyle SuitStyle;

        [NonSerialized] public MissionVo Mission;

        public int SlotIndex;
        
        public string TerrainKey;
    }
}
