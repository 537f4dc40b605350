/*
 * Mutable data for one enemy: its type and its current health, attack and stealth values.
 */
using Assets.Scripts.Project.Enums;

namespace Assets.Scripts.Project.Model.Enemy
{
    public class EnemyVo
    {
        public EnemyType type;
        public float CurrentHealth;
        public float CurrentAttack;
        public float CurrentStealth;
    }
}
