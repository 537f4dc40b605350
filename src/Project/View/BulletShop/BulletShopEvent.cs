/*
 * Bullet shop has one value, Buy, numbered 0.
 */
using Assets.Scripts.Project.Model.Vo;

namespace Assets.Scripts.Project.View.BulletShop
{
    public enum BulletShopEvent
    {
        Buy
    }
}
