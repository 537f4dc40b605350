/*
 * Catalog of item definitions, with List holding all of them plus two indexes, one by meta key and
 * one by type. Load fills it either from the "ItemData" resource or from a given ItemGroupVo, then
 * attaches each display asset from "ItemAssetData" by matching MetaKey. Add and Remove keep List
 * and both indexes in step, and Reset empties all three.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Item
{
    public class ItemModel : IItemModel
    {
        private Dictionary<string, ItemVo> _map;
        private Dictionary<ItemType, List<ItemVo>> _typeListMap;

        public ItemModel()
        {
        }

        /// <summary>
        /// After a Load this is the source object's own list, so changes made through Add and
        /// Remove also change that list.
        /// </summary>
        public List<ItemVo> List { get; private set; }

        [PostConstruct]
        public void OnPostConstruct()
        {
            List = new List<ItemVo>();
            _map = new Dictionary<string, ItemVo>();
            _typeListMap = new Dictionary<ItemType, List<ItemVo>>();
        }

        public void Add(ItemVo itemVo)
        {
            if (itemVo == null)
            {
                return;
            }

            // A MetaKey already present throws ArgumentException here, before List is changed.
            _map.Add(itemVo.MetaKey, itemVo);
            List.Add(itemVo);
            if (!_typeListMap.ContainsKey(itemVo.Type))
            {
                _typeListMap.Add(itemVo.Type, new List<ItemVo>());
            }

            _typeListMap[itemVo.Type].Add(itemVo);
        }

        public ItemVo GetByKey(string key)
        {
            // A null key throws ArgumentNullException from ContainsKey.
            return !_map.ContainsKey(key) ? null : _map[key];
        }

        public string GetRandomWeaponKey()
        {
            // Throws KeyNotFoundException when no weapon was loaded. The int overload of
            // Random.Range excludes its upper bound, so the index stays inside the list.
            var weaponList = _typeListMap[ItemType.Weapon];
            return weaponList[Random.Range(0, weaponList.Count)].MetaKey;
        }

        public List<ItemVo> GetListByType(ItemType type)
        {
            return !_typeListMap.ContainsKey(type) ? new List<ItemVo>() : _typeListMap[type];
        }

        public void Remove(string key)
        {
            // An unknown key gives null here, and reading itemVo.Type then throws
            // NullReferenceException.
            var itemVo = GetByKey(key);
            var itemTypeList = GetListByType(itemVo.Type);
            itemTypeList.Remove(itemVo);
            List.Remove(itemVo);
            _map.Remove(itemVo.MetaKey);
        }

        /// <summary>
        /// The indexes are not cleared first, so loading twice without Reset throws on duplicate
        /// keys. An empty item list or an empty asset list ends the load early, and in the second
        /// case List is set but nothing is indexed.
        /// </summary>
        public void Load()
        {
            var itemDataObject = Resources.Load<ItemDataObject>("ItemData");
            List = itemDataObject.List;
            if (List.Count == 0)
            {
                Debug.LogWarning("No item found!");
                return;
            }

            var itemAssetDataObject = Resources.Load<ItemAssetDataObject>("ItemAssetData");

            if (itemAssetDataObject.List.Count == 0)
            {
                Debug.LogWarning("No item asset found!");
                return;
            }

            foreach (ItemVo itemVo in List)
            {
                if (!_typeListMap.ContainsKey(itemVo.Type))
                {
                    _typeListMap.Add(itemVo.Type, new List<ItemVo>());
                }

                _map.Add(itemVo.MetaKey, itemVo);
                _typeListMap[itemVo.Type].Add(itemVo);
            }

            foreach (ItemAssetVo itemAssetVo in itemAssetDataObject.List)
            {
                // Each asset must match a loaded item; an asset key with no item throws
                // KeyNotFoundException.
                _map[itemAssetVo.MetaKey].Asset = itemAssetVo;
            }
        }

        /// <summary>
        /// Same steps as Load, with the items taken from the group instead of the resource.
        /// </summary>
        public void Load(ItemGroupVo itemGroupVo)
        {
            List = itemGroupVo.ItemList;
            if (List.Count == 0)
            {
                Debug.LogWarning("No item found!");
                return;
            }

            var itemAssetDataObject = Resources.Load<ItemAssetDataObject>("ItemAssetData");

            if (itemAssetDataObject.List.Count == 0)
            {
                Debug.LogWarning("No item asset found!");
                return;
            }

            foreach (ItemVo itemVo in List)
            {
                if (!_typeListMap.ContainsKey(itemVo.Type))
                {
                    _typeListMap.Add(itemVo.Type, new List<ItemVo>());
                }

                _map.Add(itemVo.MetaKey, itemVo);
                _typeListMap[itemVo.Type].Add(itemVo);
            }

            foreach (ItemAssetVo itemAssetVo in itemAssetDataObject.List)
            {
                _map[itemAssetVo.MetaKey].Asset = itemAssetVo;
            }
        }

        public void Reset()
        {
            _map.Clear();
            _typeListMap.Clear();
            // A new list: clearing List would also empty the loaded asset's list it points to.
            List = new List<ItemVo>();
        }
    }
}
