/*
 * Serializable set of float attack, range, armor, speed and accuracy stats.
 */
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class AbilityVo
	{
		public float Attack;
		public float MetaRange;
		public float Armor;
		public float Speed;
		public float Accuracy;
	}
}
