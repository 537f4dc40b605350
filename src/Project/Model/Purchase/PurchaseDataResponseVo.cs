/*
 * Serializable offer record holding a MetaKey, a purchase type, a CurrencyVo reward and a
 * thumbnail sprite.
 */
using System;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class PurchaseDataResponseVo
    {
        public string MetaKey;
        public PurchaseType Type;
        public CurrencyVo RewardId;
        public Sprite Thumbnail;
    }
}
