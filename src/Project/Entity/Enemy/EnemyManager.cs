/*
 * Holds the live-enemy count that EnemyBase reads for its spawn cap.
 */
using Assets.Scripts.Project.Events;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class EnemyManager : EventView
    {
        public int EnemyCount;
    }
}
