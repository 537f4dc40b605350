/*
 * Serializable request body carrying one ItemKey; there is no parameterless constructor.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class BuyItemRequestVo
	{
		//***** FIELDS ***** //
		public string ItemKey;

		//***** PUBLIC METHODS ***** //
		public BuyItemRequestVo(string key)
		{
			ItemKey = key;
		}
	}
}
