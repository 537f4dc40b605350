/*
 * Serializable wrapper for the offer list passed to PurchaseModel.Load.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Purchase
{
    [Serializable]
    public class PurchaseGroupVo
    {
        public List<PurchaseDataVo> PurchaseList;
    }
}
