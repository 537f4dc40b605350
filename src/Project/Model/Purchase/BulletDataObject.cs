/*
 * Asset of bullet offers, read from the BulletData resource by PurchaseModel.Load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class BulletDataObject : ScriptableObject
    {
        public List<PurchaseDataVo> List;
    }
}
