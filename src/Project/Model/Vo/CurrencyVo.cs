/*
 * Amount of one currency type, split into Amount and PurchasedAmount; WalletModel counts both
 * parts as the balance.
 */
using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class CurrencyVo
	{
		[JsonProperty(PropertyName = "CurrencyType")]
		public CurrencyType Type;

		public int Amount;

		public int PurchasedAmount;

		/// <summary>
		/// PurchasedAmount starts at 0 with this constructor.
		/// </summary>
		public CurrencyVo(CurrencyType type, int amount)
		{
			Type = type;
			Amount = amount;
		}

		public CurrencyVo()
		{
		}
	}
}
