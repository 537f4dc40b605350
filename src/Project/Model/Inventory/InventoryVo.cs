/*
 * One owned item instance as saved: id, item key and used flag. Item is attached after loading and
 * is left out of serialization.
 */
using System;
using Assets.Scripts.Project.Model.Item;

namespace Assets.Scripts.Project.Model.Inventory
{
    [Serializable]
    public class InventoryVo 
    {
        public int Id;
        public string ItemKey;
        public bool IsUsed;

        [NonSerialized] public ItemVo Item;
    }
}
