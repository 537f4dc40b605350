/*
 * One level of a skill upgrade table: level, XP, the skill value at that level, and the item key
 * and count that PlayerTrooperVo reports as the upgrade cost at that level.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class UpgradeVo
	{
		public int Level;
		public int Xp;
		public float Value;
		public string UpgradeItemKey;
		public int UpgradeItemCount;
		[NonSerialized]
		public Dictionary<CurrencyType, int> PriceMap;
	}
}
