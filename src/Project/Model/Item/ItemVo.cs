/*
 * Serializable item definition: identifiers, type, skill type, unlock level, combat values and
 * coin value. JsonProperty maps Type and SkillType to the JSON names ItemType and SkillType. Asset
 * is attached by ItemModel and left out of serialization.
 */
using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Item
{
    [Serializable]
    public class ItemVo 
    {
        public string Id;
        public string MetaKey;

        [JsonProperty(PropertyName = "ItemType")]
        public ItemType Type;

        [JsonProperty(PropertyName = "SkillType")]
        public SkillType SkillType;
        public int UnlockLevel;
        public float Damage;
        public float Range;
        public float AttackSpeed;
        public int RaundPerAttack;
        public int Coin;
        public float Accuracy;

        [NonSerialized] public ItemAssetVo Asset;
    }
}
