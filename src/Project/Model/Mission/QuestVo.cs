/*
 * Serializable quest entry read from JSON, where QuestType and MetaOrder map to Type and Order.
 * IsCompleted is changed at runtime by MissionModel.
 */
using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Mission
{
    [Serializable]
    public class QuestVo
    {
        [JsonProperty(PropertyName = "QuestType")]
        public QuestType Type;

        public bool IsCompulsory;

        [JsonProperty(PropertyName = "MetaOrder")]
        public int Order;

        public bool IsCompleted;
    }
}
