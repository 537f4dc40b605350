/*
 * Holds a list-copy extension and a static skill-type rotation.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Item;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Utils
{
	public static class Extensions
	{
		/// <summary>
		/// Builds a new list with the same elements in the same order; adding to or removing from
		/// one list leaves the other unchanged.
		/// </summary>
		public static List<ItemVo> CopyList(this List<ItemVo> target)
		{
			var aux = new List<ItemVo>();
			foreach (var item in target)
			{
				aux.Add(item);
			}
			return aux;
		}

		/// <summary>
		/// Red gives Blue and Green gives Red; any other value, Blue included, gives Green.
		/// </summary>
		public static SkillType GetSkillType(SkillType target)
		{
			if (target == SkillType.Red)
			{
				return SkillType.Blue;
			}
			if (target == SkillType.Green)
			{
				return SkillType.Red;
			}
			return SkillType.Green;
		}
	}
}
