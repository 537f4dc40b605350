/*
 * Item store contract keyed by string: Add, Remove and GetByKey work on single items, List exposes
 * them all, and Load comes bare or with an ItemGroupVo.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Item
{
    public interface IItemModel
    {
        List<ItemVo> GetListByType(ItemType type);
        void Remove(string key);
        void Add(ItemVo itemVo);
        List<ItemVo> List { get; }
        ItemVo GetByKey(string key);
        string GetRandomWeaponKey();
        void Load();
        void Load(ItemGroupVo itemGroupVo);
        void Reset();
    }
}
