/*
 * Trooper screen values numbered 0 to 10, Back first and SellectTrooper last; the trailing comma
 * adds no member.
 */
namespace Assets.Scripts.Project.View.Trooper
{
    public enum TrooperScreenEvent
    {
        Back,
        WeaponTab,
        ArmorTab,
        RightPage,
        LeftPage,
        Train,
        EffectSound,
        UpdateWeaponId,
        GunShop,
        UpgradeInfo,
        SellectTrooper,
    }
}
