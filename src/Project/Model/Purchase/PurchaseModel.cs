/*
 * Keeps two catalogs of purchases. Offer definitions are keyed by MetaKey and loaded once, from
 * resource assets or from a server group. Store products are added one by one, keyed by Id and
 * grouped by PurchaseType. Grenade offers from the bullet asset or the server group are kept out
 * of the MetaKey map and set GrenadePrice instead. OnPostConstruct must run before any other
 * member, since every method uses the maps it creates, and Reset empties them and clears the load
 * guard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Vo;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Purchase
{
    public class PurchaseModel : IPurchaseModel
    {
        /// <summary>
        /// Store products by Id; Add replaces an entry that has the same Id.
        /// </summary>
        private Dictionary<string, PurchaseVo> _map;
        private Dictionary<string, PurchaseDataVo> _dataMap;
        /// <summary>
        /// Products for each PurchaseType, in the order Add received them.
        /// </summary>
        private Dictionary<PurchaseType, List<PurchaseVo>> _typeListMap;
        private bool _isLoaded;
        /// <summary>
        /// Coin price of one grenade, set when a load meets a grenade offer; Reset leaves it
        /// unchanged.
        /// </summary>
        private CurrencyVo _grenadePrice;

        public List<PurchaseDataVo> List { get; private set; }


        public CurrencyVo GrenadePrice
        {
            get => _grenadePrice;
            set => _grenadePrice = value;
        }

        [PostConstruct]
        public void OnPostConstruct()
        {
            _map = new Dictionary<string, PurchaseVo>();
            _dataMap = new Dictionary<string, PurchaseDataVo>();
            _typeListMap = new Dictionary<PurchaseType, List<PurchaseVo>>();
        }

        /// <summary>
        /// Ignores null; otherwise stores the product under its Id and appends it to its type's
        /// list.
        /// </summary>
        public void Add(PurchaseVo purchaseVo)
        {
            if (purchaseVo == null)
            {
                return;
            }

            if (_map.ContainsKey(purchaseVo.Id))
            {
                _map[purchaseVo.Id] = purchaseVo;
            }
            else
            {
                _map.Add(purchaseVo.Id, purchaseVo);
            }

            if (!_typeListMap.ContainsKey(purchaseVo.Type))
            {
                _typeListMap.Add(purchaseVo.Type, new List<PurchaseVo>());
            }

            _typeListMap[purchaseVo.Type].Add(purchaseVo);
        }

        /// <summary>
        /// Returns null for a null or unknown id.
        /// </summary>
        public PurchaseVo GetById(string id)
        {
            if (id == null)
            {
                return null;
            }

            return !_map.ContainsKey(id) ? null : _map[id];
        }

        public PurchaseDataVo GetByIdFromDataMap(string id)
        {
            return !_dataMap.ContainsKey(id) ? null : _dataMap[id];
        }

        /// <summary>
        /// Returns the stored list itself, so changes made by the caller affect the model; an
        /// unknown type gets a new empty list that is not stored.
        /// </summary>
        public List<PurchaseVo> GetListByType(PurchaseType type)
        {
            return !_typeListMap.ContainsKey(type) ? new List<PurchaseVo>() : _typeListMap[type];
        }

        /// <summary>
        /// Merges PurchaseData and BulletData into List. An empty merged list stops before _dataMap
        /// is filled.
        /// </summary>
        public void Load()
        {
            if (_isLoaded)
            {
                return;
            }

            PurchaseDataObject purchaseDataSo = Resources.Load<PurchaseDataObject>("PurchaseData");
            BulletDataObject bulletDataSo = Resources.Load<BulletDataObject>("BulletData");

            // Items from PurchaseData are added as they are, keeping their serialized Type and
            // Thumbnail.
            List = new List<PurchaseDataVo>();

            foreach (var item in purchaseDataSo.List)
            {
                List.Add(item);
            }
            
            foreach (var item in bulletDataSo.List)
            {
                // As in the server's list, the offer rewarding grenades is the coin price of one.
                if (item.Reward.Type == CurrencyType.Grenade)
                {
                    _grenadePrice = new CurrencyVo(CurrencyType.Coin, item.Price);
                    continue;
                }
                List.Add(item);
            }

            if (List.Count == 0)
            {
                Debug.LogWarning("No product found!");
                return;
            }

            // A null key stops loading with _isLoaded false and _dataMap empty. A duplicate key
            // throws.
            foreach (PurchaseDataVo purchaseData in List)
            {
                if (purchaseData.MetaKey == null)
                {
                    Debug.LogWarning("Purchase data key cannot be null");
                    _dataMap.Clear();
                    return;
                }

                _dataMap.Add(purchaseData.MetaKey, purchaseData);
            }

            _isLoaded = true;
        }

        /// <summary>
        /// Unlike Load(), List becomes the group's own list and still holds any grenade offer,
        /// which is kept out of _dataMap only. Each offer's Type comes from its reward: Bullet for
        /// bullet rewards and Coin for anything else. A null MetaKey stops loading with _isLoaded
        /// false after earlier offers were already retyped; a duplicate key throws.
        /// </summary>
        public void Load(PurchaseGroupVo groupVo)
        {
            if (_isLoaded)
            {
                return;
            }

            List = groupVo.PurchaseList;

            // An empty list still replaces List before returning with _isLoaded false.
            if (groupVo.PurchaseList.Count == 0)
            {
                Debug.LogWarning("No product found!");
                return;
            }

            PurchaseAssetDataObject assetDataSo =
                Resources.Load<PurchaseAssetDataObject>("PurchaseAssetData");

            foreach (PurchaseDataVo purchaseDataVo in groupVo.PurchaseList)
            {
                if (purchaseDataVo.MetaKey == null)
                {
                    Debug.LogWarning("Purchase data key cannot be null");
                    _dataMap.Clear();
                    return;
                }

                if (purchaseDataVo.Reward.Type == CurrencyType.Bullet)
                {
                    purchaseDataVo.Type = PurchaseType.Bullet;
                }
                else if (purchaseDataVo.Reward.Type == CurrencyType.Grenade)
                {
                    _grenadePrice = new CurrencyVo(CurrencyType.Coin, purchaseDataVo.Price);
                    continue;
                }
                else
                {
                    purchaseDataVo.Type = PurchaseType.Coin;
                }

                // The first asset entry with the same MetaKey supplies the thumbnail; with no
                // match the offer keeps whatever Thumbnail it had.
                var item = assetDataSo.List.FirstOrDefault(i => i.MetaKey == purchaseDataVo.MetaKey);
                if(item!=null)
                {
                    purchaseDataVo.Thumbnail = item.Thumbnail;
                }

                _dataMap.Add(purchaseDataVo.MetaKey, purchaseDataVo);
            }

            _isLoaded = true;
        }

        /// <summary>
        /// List and GrenadePrice are left as they are; the next Load replaces List.
        /// </summary>
        public void Reset()
        {
            _map.Clear();
            _dataMap.Clear();
            _typeListMap.Clear();
            _isLoaded = false;
        }
    }
}
