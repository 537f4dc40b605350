/*
 * Upgrade table for one skill: the skill type, read from JSON as SkillValueType, and its per-level
 * entries, where entry i is level i + 1.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class UpgradeListVo
	{
		[JsonProperty(PropertyName = "SkillValueType")]
		public SkillValueType Type;
		public List<UpgradeVo> List;
	}
}
