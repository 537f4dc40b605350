/*
 * Tracks owned item instances. Each InventoryVo lives in the player's saved inventory list and is
 * also indexed three ways: by id, by item meta key and by item type. Add creates entries with ids
 * from a static counter. Load rebuilds the indexes from the saved list, which needs the item model
 * loaded first, and sets the counter to the highest saved id. Queries pick entries whose IsUsed is
 * false, and RemoveByKey takes the first entry for a key out of every index and the player's list.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Player;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Inventory
{
    /// <summary>
    /// Managed props for use without quantity
    /// </summary>
    public class InventoryModel : IInventoryModel
    {
        [Inject] public IPlayerModel playerModel { get; set; }

        [Inject] public IItemModel itemModel { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }


        /// <summary>
        /// Static, so it is shared by all instances and survives Reset. It is incremented before
        /// use, so the first generated id before any Load is 1000000000.
        /// </summary>
        private static int _uniqueId = 999999999;
        private Dictionary<int, InventoryVo> _map;
        private Dictionary<string, List<InventoryVo>> _itemMap;
        private Dictionary<ItemType, List<InventoryVo>> _typeListMap;

        [PostConstruct]
        public void OnPostConstruct()
        {
            // The dictionaries are created only here, so Reset and the queries need
            // OnPostConstruct to have run.
            _map = new Dictionary<int, InventoryVo>();
            _itemMap = new Dictionary<string, List<InventoryVo>>();
            _typeListMap = new Dictionary<ItemType, List<InventoryVo>>();
        }

        public void Reset()
        {
            // Clears the indexes only. The player's inventory list and the id counter stay, so
            // Load can rebuild from them.
            _map.Clear();
            _typeListMap.Clear();
            _itemMap.Clear();
        }

        /// <summary>
        /// Returns the new entry's id, or 0 when itemVo is null. An inventoryId of 0 asks for a
        /// generated id. A non-zero id already in _map makes Dictionary.Add throw ArgumentException
        /// after the entry has already been added to the player's list.
        /// </summary>
        public int Add(ItemVo itemVo, int inventoryId)
        {
            if (itemVo == null)
            {
                Debug.LogWarning("You don't have item with this key. Check the keys.");
                return 0;
            }

            if (inventoryId == 0)
            {
                _uniqueId++;
                inventoryId = _uniqueId;
            }

            var inventoryVo = new InventoryVo
            {
                Id = inventoryId,
                Item = itemVo,
                ItemKey = itemVo.MetaKey
            };

            playerModel.Player.Inventory.Add(inventoryVo);
            _map.Add(inventoryVo.Id, inventoryVo);
            if (!_typeListMap.ContainsKey(itemVo.Type))
            {
                _typeListMap.Add(itemVo.Type, new List<InventoryVo>());
            }

            if (!_itemMap.ContainsKey(itemVo.MetaKey))
            {
                _itemMap.Add(itemVo.MetaKey, new List<InventoryVo>());
            }
            // Indexed by the item's MetaKey and Type; ItemKey was copied from MetaKey above.
            _itemMap[inventoryVo.Item.MetaKey].Add(inventoryVo);
            _typeListMap[inventoryVo.Item.Type].Add(inventoryVo);
            return inventoryVo.Id;
        }

        public InventoryVo GetById(int id)
        {
            return !_map.ContainsKey(id) ? null : _map[id];
        }

        /// <summary>
        /// Removes the first entry in insertion order for the key, whether used or not. A key with
        /// no entries is ignored.
        /// </summary>
        public void RemoveByKey(string key)
        {
            if (GetCountByKey(key) == 0)
            {
                return;
            }

            var list = GetByKey(key);
            InventoryVo inventoryVo = list[0];
            _map.Remove(inventoryVo.Id);
            list = _itemMap[inventoryVo.ItemKey];
            list.Remove(inventoryVo);
            list = _typeListMap[inventoryVo.Item.Type];
            list.Remove(inventoryVo);
            playerModel.Player.Inventory.Remove(inventoryVo);
        }

        public List<InventoryVo> GetListByType(ItemType type)
        {
            return !_typeListMap.ContainsKey(type) ? new List<InventoryVo>() : _typeListMap[type];
        }

        /// <summary>
        /// Returns 0 when nothing is held under the key; otherwise it returns the unlock level of
        /// the first entry's item.
        /// </summary>
        public int GetUnlockLevelByKey(string key)
        {
            var list = GetByKey(key);
            if (list == null || list.Count == 0)
            {
                return 0;
            }
            return list[0].Item.UnlockLevel;
        }

        /// <summary>
        /// Re-links every saved entry to its ItemVo by ItemKey, then indexes the entries whose id
        /// is not yet in _map. A key unknown to the item model leaves Item null, and item.Type then
        /// throws NullReferenceException.
        /// </summary>
        public void Load()
        {
            var uniqueId = 0;
            foreach (InventoryVo inventoryVo in playerModel.Player.Inventory)
            {
                ItemVo item = itemModel.GetByKey(inventoryVo.ItemKey);
                inventoryVo.Item = item;
                if (!_map.ContainsKey(inventoryVo.Id))
                {
                    _map.Add(inventoryVo.Id, inventoryVo);

                    if (!_typeListMap.ContainsKey(item.Type))
                    {
                        _typeListMap.Add(item.Type, new List<InventoryVo>());
                    }
                    
                    if (!_itemMap.ContainsKey(item.MetaKey))
                    {
                        _itemMap.Add(item.MetaKey, new List<InventoryVo>());
                    }
                    
                    _itemMap[inventoryVo.Item.MetaKey].Add(inventoryVo);
                    _typeListMap[inventoryVo.Item.Type].Add(inventoryVo);
                }

                // The maximum is taken over all entries, including ones already indexed.
                if (uniqueId < inventoryVo.Id)
                {
                    uniqueId = inventoryVo.Id;
                }
            }

            // Saved ids 5 and 12 set the counter to 12, so the next generated id is 13. An empty
            // saved list sets it to 0, so the next id is 1.
            _uniqueId = uniqueId;
        }

        /// <summary>
        /// Returns the first entry under the key whose IsUsed is false, or null when there is none
        /// or the key is unknown.
        /// </summary>
        public InventoryVo GetUnusedByKey(string key)
        {
            var list = GetByKey(key);
            if (list == null)
            {
                return null;
            }
            foreach (InventoryVo inventoryVo in list)
            {
                if (!inventoryVo.IsUsed)
                {
                    return inventoryVo;
                }
            }
            return null;
        }

        public List<InventoryVo> GetByKey(string key)
        {
            // Null is checked first because Dictionary.ContainsKey throws on a null key.
            if (key == null)
            {
                return null;
            }

            return !_itemMap.ContainsKey(key) ? null : _itemMap[key];
        }

        /// <summary>
        /// Returns the distinct keys of the given type that have at least one unused entry, in the
        /// order first seen.
        /// </summary>
        public List<string> GetItemKeys(ItemType type)
        {
            var list = GetListByType(type);
            var result = new List<string>();
            foreach (InventoryVo inventoryVo in list)
            {
                if (inventoryVo.IsUsed)
                {
                    continue;
                }

                if (!result.Contains(inventoryVo.ItemKey))
                {
                    result.Add(inventoryVo.ItemKey);
                }
            }

            return result;
        }

        public int GetCountByKey(string key)
        {
            var list = GetByKey(key);
            if (list == null)
            {
                return 0;
            }

            return list.Count;
        }

        public List<ItemVo> GetAllUnused()
        {
            var inventoryList = _map.Values.ToList();
            var result = new List<ItemVo>();
            foreach (InventoryVo inventoryVo in inventoryList)
            {
                // GetUnusedByKey checks every entry under the key, so an item is listed if any of
                // its entries is unused, even when this particular one is used.
                if (GetUnusedByKey(inventoryVo.ItemKey) != null && !result.Contains(inventoryVo.Item))
                {
                    result.Add(inventoryVo.Item);
                }
            }
            return result;
        }

        public List<ItemVo> GetAllUnused(ItemType type)
        {
            var typeList = GetListByType(type);
            var result = new List<ItemVo>();
            foreach (InventoryVo t in typeList)
            {
                if (GetUnusedByKey(t.ItemKey) != null && !result.Contains(t.Item))
                {
                    result.Add(t.Item);
                }
            }
            return result;
        }

        /// <summary>
        /// Counts the unused entries. The Contains check only skips the same object appearing twice
        /// in the list.
        /// </summary>
        public int GetUnusedCountByKey(string key)
        {
            var list = GetByKey(key);
            if (list == null)
            {
                return 0;
            }

            var result = new List<InventoryVo>();
            foreach (InventoryVo inventoryVo in list)
            {
                if (!inventoryVo.IsUsed && !result.Contains(inventoryVo))
                {
                    result.Add(inventoryVo);
                }
            }

            return result.Count;
        }
    }
}
