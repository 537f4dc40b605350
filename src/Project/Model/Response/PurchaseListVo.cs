/*
 * Serializable wrapper holding an array of PurchaseVo under the field products.
 */
using System;
using Assets.Scripts.Project.Model.Purchase;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Project.Model.Response
{
    [Serializable]
    public class PurchaseListVo
    {
        public PurchaseVo[] products;
    }
}
