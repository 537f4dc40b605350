/*
 * Sets up the sniper once it registers: health starts at the view's SniperHealth, and the weapon
 * is found in the item model by the view's Weapon key and applied through SetWeapon.
 */
using Assets.Scripts.Project.Model.Enemy;
using Assets.Scripts.Project.Model.Item;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class SniperEnemyMediator : EventMediator
    {
        [Inject]
        public SniperEnemy view { get; set; }

        [Inject]
        public IItemModel itemModel { get; set; }

        public override void OnRegister()
        {
            view.Vo = new EnemyVo {CurrentHealth = view.SniperHealth};
            view.SetWeapon(itemModel.GetByKey(view.Weapon));
        }
    }
}
