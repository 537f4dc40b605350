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
		public GiveItemRequestVo(int itemKey, string trooperKey)
		{
			ItemId = itemKey;
			TrooperKey = trooperKey;
		}
        
	}
}
