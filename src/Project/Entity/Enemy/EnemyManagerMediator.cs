/*
 * Maintains EnemyManager.EnemyCount. Births and trooper kills trigger a full recount of IEnemy
 * components below this object. An EnemyDied event subtracts one instead, and reaching zero
 * announces that all enemies are killed. Registration also wakes every enemy already in the
 * hierarchy.
 */
using Assets.Scripts.Project.Events;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class EnemyManagerMediator : EventMediator
    {
        [Inject]
        public EnemyManager view { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.AddListener(GamePlayEvent.EnemyBorn, OnEnemyBorn);
            dispatcher.AddListener(TrooperEvent.Killed, OnKilled);
            UpdateEnemycount();

            // Counts and wakes every IEnemy below the manager, towers included; their Wake does
            // nothing.
            IEnemy[] enemies = GetComponentsInChildren<IEnemy>();
            view.EnemyCount = enemies.Length;
            foreach (IEnemy enemy in enemies)
            {
                enemy.Wake();
            }
        }

        private void OnKilled()
        {
            UpdateEnemycount();
        }

        private void OnEnemyBorn()
        {
            UpdateEnemycount();
        }

        private void UpdateEnemycount()
        {
            IEnemy[] enemies = GetComponentsInChildren<IEnemy>();
            view.EnemyCount = enemies.Length;
        }

        /// <summary>
        /// Decrements instead of recounting, because a dying Enemy still sits in the hierarchy for
        /// several seconds after PreDead. Only an exact zero dispatches AllEnemiesKilled, and a
        /// later recount can raise the count again.
        /// </summary>
        private void OnEnemyDied()
        {
            view.EnemyCount--;

            if (view.EnemyCount == 0)
            {
                dispatcher.Dispatch(GamePlayEvent.AllEnemiesKilled);
            }
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(TrooperEvent.EnemyDied, OnEnemyDied);
            dispatcher.RemoveListener(GamePlayEvent.EnemyBorn, OnEnemyBorn);
            dispatcher.RemoveListener(TrooperEvent.Killed, OnKilled);
        }
    }
}
