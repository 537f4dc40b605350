/*
 * Serializable mission cost: an amount and a currency name stored as a string.
 */
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class MissionCostVo
	{
		public int Amount;
		public string Currency;
	}
}
