/*
 * Serializable purchase result: product id, integer PurchaseState, a CurrencyType and an Amount.
 */
using System;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class PurchaseResponseVo
	{
		//***** PUBLIC FIELDS ***** //
		public string ProductId;
		public int PurchaseState;
		public CurrencyType Type;
		public int Amount;
    }
}
