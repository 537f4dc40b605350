/*
 * Asset that pairs a MetaKey with a thumbnail sprite; PurchaseModel.Load(PurchaseGroupVo) copies
 * the matching sprite onto each server offer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class PurchaseAssetDataObject : ScriptableObject
    {
        public List<PurchaseAssetDataVo> List;
    }

    [Serializable]
    public class PurchaseAssetDataVo
    {
        public string MetaKey;
        public Sprite Thumbnail;
    }
}
