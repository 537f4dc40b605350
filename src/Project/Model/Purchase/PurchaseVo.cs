/*
 * Serializable store product that PurchaseModel.Add stores under Id and groups by Type. Its Price
 * is a float, unlike the integer Price of PurchaseDataVo.
 */
using System;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable] 
    public class PurchaseVo
    { 
        public string Id; 
        public string MetaKey; 
        public string Name; 
        public float Price; 
        public string LocalizedCurrency;
        public PurchaseType Type; 
        public CurrencyVo Reward; 
        public Sprite Thumbnail; 
    }
}
