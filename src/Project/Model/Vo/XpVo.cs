/*
 * Serializable pair of an id and an XP amount.
 */
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class XpVo
	{
		public int Id;
		public int Xp;
	}
}
