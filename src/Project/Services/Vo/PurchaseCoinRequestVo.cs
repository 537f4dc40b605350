/*
 * Serializable purchase request body. The one-argument constructor sets only Payload and leaves
 * CurrencyCode and Price null; the three-argument one chains to it, then sets both.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class PurchaseCoinRequestVo
	{
		//***** FIELDS ***** //
		public string Payload;
		public string CurrencyCode;
		public string Price;

		//***** PUBLIC METHODS ***** //
		public PurchaseCoinRequestVo(string payload)
		{
			Payload = payload;
		}

		public PurchaseCoinRequestVo(string payload, string currencyCode, string price) : this(payload)
		{
			CurrencyCode = currencyCode;
			Price = price;
		}
	}
}
