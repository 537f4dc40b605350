/*
 * Holds one owned trooper's saved skill levels and combines them with the trooper's static
 * TrooperVo data to answer level, value, percent and upgrade-cost questions. Init builds the level
 * lookup from Levels. Init, and setting Trooper, must both happen before any skill query. Accuracy
 * and Range have no level of their own and read and raise the Attack level instead.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Trooper;

namespace Assets.Scripts.Project.Model.Team
{
	[Serializable]
	public class PlayerTrooperVo
	{
		public int WeaponInventoryId;

		public string TrooperKey;

		[NonSerialized]
		public bool IsAssigned;

		public List<PlayerTrooperLevelVo> Levels;

		[NonSerialized]
		private Dictionary<SkillValueType, PlayerTrooperLevelVo> _levelsMap;

		[NonSerialized]
		public TrooperVo Trooper;

		public void Init()
		{
			_levelsMap = new Dictionary<SkillValueType, PlayerTrooperLevelVo>();
			foreach (var playerTrooperLevelVo in Levels)
			{
				_levelsMap.Add(playerTrooperLevelVo.Type, playerTrooperLevelVo);
			}
		}

		public int GetSkillLevel(SkillValueType type)
		{
			// For example, GetSkillLevel(Range) returns the Attack entry's Value.
			if (type == SkillValueType.Accuracy || type == SkillValueType.Range)
			{
				type = SkillValueType.Attack;
			}
			
			return _levelsMap[type].Value;
		}

		public int GetSkillMaxLevel(SkillValueType type)
		{
			return Trooper.GetSkillMaxLevel(type);
		}

		public bool UpgradeSkillLevel(SkillValueType type)
		{
			// The shared Attack level is compared against the maximum for the requested type, so
			// Range can be capped by its own upgrade list length.
			if (GetSkillLevel(type) == Trooper.GetSkillMaxLevel(type))
			{
				return false;
			}
			
			// Upgrading Accuracy or Range bumps the Attack entry, which GetSkillLevel reads for
			// them.
			_levelsMap[type == SkillValueType.Accuracy || type == SkillValueType.Range ? SkillValueType.Attack : type].Value++;
			return true;
		}

		public float GetSkillValue(SkillValueType type)
		{
			// Levels start at 1; TrooperVo reads upgrade entry level - 1.
			return Trooper.GetSkillUpgradeLevel(type, GetSkillLevel(type)).Value;
		}
		
		public float GetSkillPercent(SkillValueType type)
		{
			// Example: level 3 with 5 upgrade entries gives 0.6.
			return (float) GetSkillLevel(type) / Trooper.GetSkillMaxLevel(type);
		}

		public int UpgradeAmount(SkillValueType type)
		{
			return Trooper.GetSkillUpgradeLevel(type, GetSkillLevel(type)).UpgradeItemCount;
		}

		public string UpgradeItemKey(SkillValueType type)
		{
			return Trooper.GetSkillUpgradeLevel(type, GetSkillLevel(type)).UpgradeItemKey;
		}
	}
}
