/*
 * Serializable aggregate with one field each for player, item, mission, trooper, XP, score,
 * purchase and settings data; the empty constructor leaves every field null until filled.
 */
using System;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class InitVo
	{
		public PlayerVo UserData;
		public ItemGroupVo ItemData;
		public MissionGroupVo MissionData;
		public TrooperGroupVo TrooperData;
		public XpGroupVo XpData;
		public ScoreGroupVo ScoreData;
		public PurchaseGroupVo PurchaseData;
		public SettingsVo SettingsData;
		public InitVo()
		{
			
		}
	}
}
