/*
 * Purchase screen values: EffectSound 0, Back 1.
 */
namespace Assets.Scripts.Project.View.BulletShop
{
    public enum PurchaseScreenEvent
    {
        EffectSound,
        Back
    }
}
