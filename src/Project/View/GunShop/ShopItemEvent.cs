/*
 * Shop item values numbered 0 to 3: EffectSound, Buy, Update, Upgrade.
 */
namespace Assets.Scripts.Project.View.GunShop
{
    public enum ShopItemEvent
    {
        EffectSound,
        Buy,
        Update,
        Upgrade
    }
}
