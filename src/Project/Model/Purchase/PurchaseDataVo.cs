/*
 * Offer definition keyed by MetaKey. The JSON field PurchaseType maps to Type, and Thumbnail is
 * left out of JSON and filled from asset data by PurchaseModel.
 */
using System;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class PurchaseDataVo
    {
        public string MetaKey;
        public int Price;
        public string Name;
        [JsonProperty(PropertyName = "PurchaseType")]
        public PurchaseType Type;
        public CurrencyVo Reward;
        [JsonIgnore]
        public Sprite Thumbnail;
    }
}
