/*
 * Trooper upgrade request body. Type is serialized under the JSON key SkillValueTypeEnum, so
 * renaming the field leaves the wire format unchanged.
 */
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;
using System;

namespace Assets.Scripts.Project.Services.Vo
{
    public class UpgradeTrooperRequestVo
    {
		//***** FIELDS ***** //
		public string TrooperKey;
		[JsonProperty(PropertyName = "SkillValueTypeEnum")]
		public SkillValueType Type;

		//***** PUBLIC METHODS ***** //
		public UpgradeTrooperRequestVo (string key, SkillValueType type)
		{
			TrooperKey = key;
			Type = type;
		}
	}
}
