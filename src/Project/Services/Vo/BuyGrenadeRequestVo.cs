/*
 * Serializable request body holding one grenade Count, set by the constructor.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class BuyGrenadeRequestVo
	{
		//***** FIELDS ***** //
		public int Count;
		
		//***** PUBLIC METHODS ***** //
		public BuyGrenadeRequestVo(int count)
		{
			Count = count;
		}
	}
}
