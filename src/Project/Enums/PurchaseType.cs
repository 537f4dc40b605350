/*
 * Purchase values Bullet 0, Coin 1, Ad 2; CurrencyType has Coin 0 and Bullet 1, so the two enums
 * don't line up by integer.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum PurchaseType
    {
        Bullet,
        Coin,
        Ad
    }
}
