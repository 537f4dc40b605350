/*
 * Currency values: Coin 0, Bullet 1, Medal 2, Grenade 3.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum CurrencyType
    {
        Coin,
        Bullet,
        Medal,
        Grenade
    }
}
