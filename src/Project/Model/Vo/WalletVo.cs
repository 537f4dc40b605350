/*
 * Serializable list of currency balances that starts empty, not null.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class WalletVo
	{
		public List<CurrencyVo> GroupList = new List<CurrencyVo>();
	}
}
