/*
 * Spawns enemies in a timed loop at a door. Each attempt takes a pooled enemy, sets its health and
 * speed, points its sensor at the team's troopers and sends it toward a random trooper. A spawn
 * happens only while Spawning is true; the mediator sets the flag and makes the first Spawn call.
 * Each attempt schedules the next through one stored coroutine, stopping any pending one first.
 * Every attempt raises difficulty, and the loop ends after EnemyCount spawns or when Spawning is
 * cleared.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Model.Team;
using UnityEngine;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class EnemyBase : EventView, IMortal
    {
        public Transform Door;
        public float SpawnTime;
        public bool Spawning;

        private int _currentCount;

        public int EnemyCount = 5;

        public float EnemyHealth = 100;

        public float EnemySpeed = 5f;

        public int EnemyLevel;

        public List<GameObject> Targets;

        private bool _isWake;

        protected override void Start()
        {
            base.Start();
            EnemyLevel = 0;
            _currentCount = 0;
        }

        /// <summary>
        /// Runs on every GetEnemy call, including calls that find the pool empty. Health compounds,
        /// so 100 becomes 110 and then 121, while the spawn delay shrinks by 0.03 s each time.
        /// </summary>
        private void EnemyBaseLevelUp()
        {
            EnemyLevel += 2;
            EnemyHealth *= 1.1f;
            SpawnTime -= 0.03f;
        }

        private Coroutine _coroutin;

        private IEnumerator WaitForSpawn()
        {
            // Waits a random time between SpawnTime and twice SpawnTime, so SpawnTime 2 gives 2 to
            // 4 s. The delay uses unscaled time, so pausing with timeScale does not hold it back.
            float waitTime = Random.Range(SpawnTime, SpawnTime*2);
            yield return new WaitForSecondsRealtime(waitTime);
            Spawn();
        }

        public void Spawn()
        {
            if (!Spawning)
            {
                return;
            }

            // EnemyBaseEvent.Wake is dispatched only on the first Spawn call.
            if (!_isWake)
            {
                dispatcher.Dispatch(EnemyBaseEvent.Wake);
                _isWake = true;
            }


            // While the EnemyManager above reports 10 or more live enemies, this attempt only
            // reschedules itself. _currentCount is not raised.
            if (GetComponentInParent<EnemyManager>().EnemyCount >= 10)
            {
                if (_coroutin!=null)
                {
                    StopCoroutine(_coroutin);
                }
                
                _coroutin = StartCoroutine(WaitForSpawn());
                return;
            }

            var e = GetEnemy();

            if (e == null)
            {
                if (_coroutin != null)
                {
                    StopCoroutine(_coroutin);
                }

                _coroutin = StartCoroutine(WaitForSpawn());
                return;
            }

            // Places the enemy under this base's own parent, inside the EnemyManager hierarchy
            // whose recount feeds the cap above.
            e.transform.SetParent(transform.parent);
            var damageTaker = e.GetComponent<DamageTaker>();
            // Health and speed are set before activation, so the enemy starts with this level's
            // values.
            damageTaker.InitialHealth = EnemyHealth;
            e.GetComponent<MoveBehaviour>().AgentSpeed = EnemySpeed;
            e.SetActive(true);
            // Sent once the newborn is parented and active, so the manager's recount includes it.
            dispatcher.Dispatch(EnemyBaseEvent.Spawn);
            var enemy = e.GetComponent<Enemy>();
            enemy.Wake();
            EnemySensor enemySensor = e.GetComponentInChildren<EnemySensor>();
            enemySensor.Targets = Targets;
            e.GetComponent<MoveBehaviour>().Move(GetTarget().position);
            // Uses an exact match, so with EnemyCount 5 the fifth spawn dispatches End and stops
            // scheduling.
            _currentCount++;
            if (_currentCount == EnemyCount)
            {
                dispatcher.Dispatch(EnemyBaseEvent.End);
            }
            else
            {
                if (_coroutin != null)
                {
                    StopCoroutine(_coroutin);
                }
                
                _coroutin = StartCoroutine(WaitForSpawn());
            }
        }

        private GameObject GetEnemy()
        {
            EnemyBaseLevelUp();
            return Enemy.Get(Door);
            
        }

        private Transform GetTarget()
        {
            // Targets must hold at least one entry. A null entry falls back to the base's own
            // transform.
            var target = Targets[Random.Range(0, Targets.Count)];

            if (target != null)
            {
                return target.transform;
            }

            Debug.LogWarning("Enemy Base target transform not set!");
            return gameObject.transform;
        }

        /// <summary>
        /// Only clears the flag. A pending WaitForSpawn still calls Spawn, which then returns at
        /// once.
        /// </summary>
        public void Dead()
        {
            Spawning = false;
        }

        public void Damaged()
        {
        }
    }
}
