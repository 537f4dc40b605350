/*
 * Serializable player record: owned troopers, inventory, level results, wallet, name, level, XP
 * and last level id. TeamModel and WalletModel add directly to its lists.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class PlayerVo
	{
		public List<PlayerTrooperVo> UserTroopers;
		public List<InventoryVo> Inventory;
		public List<ResultVo> Results;
		public WalletVo Wallet;
		public string Name;
		public int Level;
		public float Xp;
		public int LastLevelId;
	}
}
