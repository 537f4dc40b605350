/*
 * Unity tag names as string constants, grouped into units and projectiles, UI slots, scenery,
 * pickups and hazards, and mission objects. Every value equals its field name except Enemy.
 */
namespace Assets.Scripts.Project.Enums
{
    public class GameTag
    {
        public const string Player = "Player";
        public const string Trooper = "Trooper";
        /// <summary>
        /// The enemy tag is EnemyTrooper, not Enemy.
        /// </summary>
        public const string Enemy = "EnemyTrooper";
        public const string TargetPoint = "TargetPoint";
        public const string EnemyBullet = "EnemyBullet";
        public const string TrooperBullet = "TrooperBullet";
        public const string Missile = "Missile";
        /// <summary>
        /// Untagged is Unity's built-in default tag.
        /// </summary>
        public const string Untagged = "Untagged";

        public const string UiSlot = "UiSlot";
        public const string UiSlotSelected = "UiSlotSelected";

        public const string Ground = "Ground";
        public const string Grenade = "Grenade";
        public const string Slot = "Slot";
        public const string Rock = "Rock";
        public const string Tree = "Tree";
        public const string House = "House";
        public const string Other = "Other";
        public const string Foliage = "Foliage";

        public const string Collectible = "Collectible";
        public const string Destroyable = "Destroyable";
        public const string Mine = "Mine";
        public const string Civil = "Civil";
        public const string Animal = "Animal";
        public const string FuelTank = "FuelTank";
        public const string Mast = "Mast";

        public const string MissionTable = "MissionTable";

        public const string MissionTrooper = "MissionTrooper";
    }
}
