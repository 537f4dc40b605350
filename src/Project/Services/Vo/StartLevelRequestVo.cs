/*
 * Serializable request body carrying one Level number, set by the constructor.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class StartLevelRequestVo
	{
		//***** FIELDS ***** //
		public int Level;

		//***** PUBLIC METHODS ***** //
		public StartLevelRequestVo(int level)
		{
			Level = level;
		}
	}
}
