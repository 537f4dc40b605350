/*
 * Shop screen values EffectSound 0 and Back 1, the same numbering as CoinShopScreenEvent.
 */
namespace Assets.Scripts.Project.View.GunShop
{
    public enum ShopScreenEvent
    {
        EffectSound,
        Back
    }
}
