/*
 * Serializable request body pairing an integer ItemId with a TrooperKey, both set by the
 * constructor.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class GiveItemRequestVo
	{
		//***** FIELDS ***** //
		public int ItemId;
		public string TrooperKey;
		//***** PUBLIC METHODS ***** //
		public GiveItemRequestVo(int itemId, string trooperKey)
		{
			ItemId = itemId;
			TrooperKey = trooperKey;
		}
        
	}
}
