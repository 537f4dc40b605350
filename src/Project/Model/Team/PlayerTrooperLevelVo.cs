/*
 * Skill level entry; the JSON field SkillValueType maps to Type, stored with its Value.
 */
using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Team
{
    [Serializable]
    public class PlayerTrooperLevelVo
    {
        [JsonProperty(PropertyName = "SkillValueType")]
        public SkillValueType Type;
        public int Value;
    }
}
