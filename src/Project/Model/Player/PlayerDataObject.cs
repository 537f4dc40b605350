/*
 * Asset that PlayerModel.Load reads from the PlayerData resource: XP thresholds indexed by player
 * level, and a score value per type.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Vo;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Player
{
    [Serializable]
    public class PlayerDataObject :  ScriptableObject
    {
        public List<UpgradeVo> List;
        public List<ScoreVo> ScoreMultipliers;
    }
}
