/*
 * Coin shop screen values: EffectSound 0, Back 1.
 */
namespace Assets.Scripts.Project.View.CoinShop
{
    public enum CoinShopScreenEvent
    {
        EffectSound,
        Back
    }
}
