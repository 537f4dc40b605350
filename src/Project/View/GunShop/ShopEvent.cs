/*
 * Shop values: Buy 0, Equip 1.
 */
namespace Assets.Scripts.Project.View.GunShop
{
    public enum ShopEvent
    {
        Buy,
        Equip
    }
}
