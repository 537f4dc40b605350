/*
 * Data holder for one shop slot: slot and list positions, skill type, meta key, text values for
 * name, stats and price, an inventory count, and flags for used and locked; it has no behaviour of
 * its own.
 */
using Assets.Scripts.Project.Enums;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.View.Trooper
{
    public class ShopItemView : EventView
    {
        public int     SlotId;
        public int      ListId;

        public SkillType  SkillType;

        public string MetaKey;

        public string   Name;
        public string   Damage;
        public string   Range;
        public string   AttackSpeed;
        public int      InventoryCount;
        public bool     IsUsed;
        public bool     IsLocked;
        public string   Price;
    }
}
