/*
 * Turns a tower's death into the "boom" sound and an EnemyDied event without an Id, which lowers
 * the manager's enemy count by one.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Events;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class EnemyTowerMediator : EventMediator
    {
        [Inject]
        public EnemyTower view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(EnemyTowerEvent.Dead, OnDead);
        }

        public void OnDead()
        {
            dispatcher.Dispatch(AudioEvent.Play, "boom");
            dispatcher.Dispatch(TrooperEvent.EnemyDied);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(EnemyTowerEvent.Dead, OnDead);
        }
    }
}
