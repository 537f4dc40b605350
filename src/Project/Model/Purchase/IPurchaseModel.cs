/*
 * Purchase contract with two id lookups: GetById returns a PurchaseVo, while GetByIdFromDataMap
 * returns a PurchaseDataVo, the element type of List; GrenadePrice is a read-write CurrencyVo.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Purchase
{
    public interface IPurchaseModel
    {
        List<PurchaseDataVo> List { get; }
        List<PurchaseVo> GetListByType(PurchaseType type);
        void Add(PurchaseVo purchaseVo);
        PurchaseVo GetById(string id);
        PurchaseDataVo GetByIdFromDataMap(string id);
        Vo.CurrencyVo GrenadePrice { get; set; }
        void Reset();
        void Load();
        void Load(PurchaseGroupVo groupVo);
    }
}
