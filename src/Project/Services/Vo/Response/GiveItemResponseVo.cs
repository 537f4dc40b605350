/*
 * Serializable reply holding two item ids, new and old.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	[Serializable]
	public class GiveItemResponseVo
	{
		//***** PUBLIC FIELDS ***** //
		public int NewItemId;
        public int OldItemId;
	}
}
