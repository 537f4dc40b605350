/*
 * Inventory contract that returns InventoryVo entries by type, id or key, and ItemVo lists of
 * unused entries. Add takes an ItemVo and an inventoryId and returns an int. Counts come in two
 * forms, every entry for a key or only the unused ones.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Item;

namespace Assets.Scripts.Project.Model.Inventory
{
    public interface IInventoryModel
    {
        List<InventoryVo> GetListByType(ItemType type);
        int Add(ItemVo itemVo, int inventoryId);
        void Reset();
        void Load();
        InventoryVo GetById(int id);
        List<InventoryVo> GetByKey(string key);
        List<ItemVo> GetAllUnused();
        List<ItemVo> GetAllUnused(ItemType type);
        InventoryVo GetUnusedByKey(string key);
        List<string> GetItemKeys(ItemType type);
        void RemoveByKey(string key);
        int GetCountByKey(string key);
        int GetUnusedCountByKey(string key);
    }
}
