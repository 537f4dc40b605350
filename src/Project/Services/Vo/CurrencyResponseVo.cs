/*
 * Serializable currency record: a type string plus two integer amounts.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class CurrencyResponseVo
	{
		//***** PUBLIC FIELDS ***** //
		public string type;
		public int amount;
		public int purchasedAmount;
	}
}
