/*
 * Static definition of one trooper type: unlock level, default weapon key, skill type and
 * per-skill upgrade tables. Init indexes UpgradeList by skill type and must run before either
 * lookup.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class TrooperVo
	{
		public string MetaKey;
		public int UnlockLevel;
		public List<UpgradeListVo> UpgradeList;
		[NonSerialized] private Dictionary<SkillValueType, UpgradeListVo> UpgradeMap;
		public string DefaultWeaponKey;
		[JsonProperty(PropertyName = "SkillType")]
		public SkillType SkillType;

		[NonSerialized]
		public TrooperAssetVo Asset;

		public void Init()
		{
			UpgradeMap = new Dictionary<SkillValueType, UpgradeListVo>();
			foreach (var upgradeListVo in UpgradeList)
			{
				UpgradeMap.Add(upgradeListVo.Type, upgradeListVo);
			}
		}

		public UpgradeVo GetSkillUpgradeLevel(SkillValueType type, int level)
		{
			// Levels start at 1, so level 1 reads List[0]; level 0, or a level above the entry
			// count, throws.
			return UpgradeMap[type].List[level - 1];
		}

		public int GetSkillMaxLevel(SkillValueType type)
		{
			// The maximum level equals the number of entries; for example, 5 entries allow levels
			// 1 to 5.
			return UpgradeMap[type].List.Count;
		}
	}
}
