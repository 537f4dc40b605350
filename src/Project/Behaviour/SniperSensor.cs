/*
 * Targeting loop for a sniper enemy, based on EnemySensor. Each Think pass waits Intelligence
 * seconds and stops if this unit is dead. It then drops dead troopers, picks the nearest one,
 * turns toward it and fires. Unlike TrooperSensor it never moves to keep its distance. The pass
 * ends by starting a new Think coroutine.
 */
using System.Collections;
using Assets.Scripts.Project.Entity.Enemy;
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour
{
    public class SniperSensor : EnemySensor
    {
        public override IEnumerator Think()
        {
            yield return new WaitForSeconds(Intelligence);
            if (_damageTaker != null && _damageTaker.IsDead)
                yield break;

            CheckTrooperHealth();
            FindClosestTrooper();
            Look();
            KillHim();
            // Each pass schedules a fresh coroutine rather than looping, and _thinking keeps the
            // newest one so it can be stopped.
            _thinking = StartCoroutine(Think());
        }
        protected  override void Look()
        {
            if (_target != null)
            {
                Vector3 relativePos = (_target.transform.position - transform.position).normalized;

                Quaternion rotation = Quaternion.LookRotation(relativePos);
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * 10);
            }
        }

        protected override void KillHim()
        {
            if (_target != null)
            {
                // Aims 2 units above the target's position. Fire ignores the call while a burst is
                // still running.
                _direction = _target.transform.position;
                _direction.y += 2;
                _fireBehaviour.Fire(_direction);
            }
        }
    }
}
