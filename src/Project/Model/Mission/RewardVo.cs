/*
 * Serializable reward entry. The JSON fields RewardType and CurrencyType map to Type and
 * CurrencyType, and Count and ItemKey use their own names.
 */
using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class RewardVo
    {
        [JsonProperty(PropertyName = "RewardType")]
        public RewardType Type;

        public int Count;

        [JsonProperty(PropertyName = "CurrencyType")]
        public CurrencyType CurrencyType;

        public string ItemKey;
    }
}
