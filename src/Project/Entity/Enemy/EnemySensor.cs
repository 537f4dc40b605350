/*
 * Acts as the enemy's perception and combat logic. A trigger sphere collects troopers, and each
 * trooper that enters restarts a Think chain that ticks every 0.1 s. Each tick drops dead
 * troopers, picks a target, turns toward it, moves back or forward to stay inside KeepRange, and
 * fires when within 20 units. Alert widens the sphere and spreads to nearby sensors. Init must
 * run, from Start or an Enemy Wake, before any trigger or Reset.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using UnityEngine;
using UnityEngine.AI;
using JetBrains.Annotations;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class EnemySensor : MonoBehaviour
    {
        /// <summary>
        /// Troopers currently inside the trigger sphere; these are the first candidates for a
        /// target.
        /// </summary>
        protected List<GameObject> _enemyList;

        /// <summary>
        /// Fallback targets assigned by EnemyBase, used when no trooper is in range.
        /// </summary>
        public List<GameObject> Targets;

        public GameObject _target;
        public GameObject Captain;

        protected MoveBehaviour _moveBehaviour;
        protected FireBehaviour _fireBehaviour;
        protected DamageTaker _damageTaker;
        protected SphereCollider _sphereCollider;
        private float _minDistance;

        protected List<GameObject> _gameObjects;
        public Vector3 _direction;
        private float _distance;
        /// <summary>
        /// x is the closest and y the farthest the enemy stays from its target, so the defaults
        /// keep it between 10 and 15 units.
        /// </summary>
        public Vector2 KeepRange = new Vector2(10, 15);
        private float _wanderRadius;

        public Camera Camera;
        public bool _alert;
        /// <summary>
        /// Sets the tick rate: 1 / 10 gives a 0.1 s pause between ticks.
        /// </summary>
        private float _intelligence = 10;

        public float Intelligence { get; set; }

        protected Coroutine _thinking;

        [UsedImplicitly]
        protected virtual void Start()
        {
            Init();
        }

        public void Init()
        {
            _enemyList = new List<GameObject>();
            _moveBehaviour = GetComponentInParent<MoveBehaviour>();
            _fireBehaviour = GetComponentInParent<FireBehaviour>();
            _damageTaker = GetComponentInParent<DamageTaker>();
            _sphereCollider = GetComponent<SphereCollider>();
            _gameObjects = new List<GameObject>();
            _wanderRadius = 10;
        }

        /// <summary>
        /// Prepares a pooled enemy for reuse. Radius goes back to 22, undoing any Alert doubling,
        /// and IsDead is cleared so Think keeps running.
        /// </summary>
        public void Reset()
        {
            _sphereCollider.radius = 22f;
            _alert = false;
            _damageTaker.IsDead = false;
            _enemyList.Clear();
        }

        /// <summary>
        /// Each tick starts the next one. OnTriggerEnter stops the running chain before it starts
        /// a new one.
        /// </summary>
        public virtual IEnumerator Think()
        {
            // GodMod branch: the enemy speeds up and keeps moving to a NavMesh point near its
            // grandparent's position until it leaves the camera viewport or comes within 1 unit.
            // At that point screenPoint is forced outside the viewport, the loop ends, and the
            // enemy destroys itself.
            if (_damageTaker.GodMod)
            {
                Vector3 screenPoint;
                do
                {
                    _moveBehaviour.SpeedUp(20);
                    _moveBehaviour.Move(NavMove(transform.parent.transform.parent.position, _wanderRadius, -1));
                    yield return new WaitForSeconds(0.001F);
                    screenPoint = Camera.WorldToViewportPoint(transform.parent.position);
                    float distance =
                        Vector3.Distance(transform.parent.position, transform.parent.transform.parent.position);
                    if (distance < 1)
                    {
                        screenPoint = Vector3.one * 2;
                    }
                } while (screenPoint.x > 0 && screenPoint.x < 1 && screenPoint.y > 0 && screenPoint.y < 1);

                _damageTaker.DestroyYourself();
                yield break;
            }

            yield return new WaitForSeconds(1 / _intelligence);

            // Death ends the chain here with no next tick scheduled.
            if (_damageTaker.IsDead)
            {
                yield break;
            }

            CheckTrooperHealth();
            FindClosestTrooper();
            Look();
            KeepDistance();
            KillHim();
            _thinking = StartCoroutine(Think());
        }


        /// <summary>
        /// Picks the nearest trooper in the sphere. If there is none, it scans Targets and keeps
        /// the last entry that is not dead, not the nearest. With the second and third targets
        /// alive, the third wins.
        /// </summary>
        protected void FindClosestTrooper()
        {
            _minDistance = float.MaxValue;
            _target = null;

            for (int i = 0; i < _enemyList.Count; i++)
            {
                GameObject enemy = _enemyList[i];

                _distance = Vector3.Distance(transform.position, enemy.transform.position);

                if (_minDistance > _distance)
                {
                    _target = enemy;
                    _minDistance = _distance;
                }
            }

            if (_target == null)
            {
                for (int i = 0; i < Targets.Count; i++)
                {
                    GameObject enemy = Targets[i];
                    if (enemy != null)
                    {
                        var dmg = enemy.GetComponent<DamageTaker>();
                        if (dmg != null)
                        {
                            if (!dmg.IsDead)
                            {
                                _target = enemy;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Dead troopers are collected first and removed afterwards, so the index loop never skips
        /// an entry.
        /// </summary>
        protected void CheckTrooperHealth()
        {
            _gameObjects.Clear();
            for (int i = 0; i < _enemyList.Count; i++)
            {
                GameObject enemy = _enemyList[i];
                DamageTaker damageTaker = enemy.GetComponent<DamageTaker>();
                if (damageTaker.IsDead)
                {
                    _gameObjects.Add(enemy);
                }
            }

            for (int i = 0; i < _gameObjects.Count; i++)
            {
                GameObject gameObj = _gameObjects[i];
                _enemyList.Remove(gameObj);
            }
        }

        protected virtual void Look()
        {
            if (_target != null)
            {
                _moveBehaviour.Look(_target.transform.position);
            }
        }

        /// <summary>
        /// An outside call scans 22 units on the TrooperSensor layer and alerts each sensor found
        /// with self true, so the alert spreads only one hop. Only the first alert doubles the
        /// radius, from 22 to 44.
        /// </summary>
        public void Alert(bool self = false)
        {
            if (!self)
            {
                Collider[] hitColliders = Physics.OverlapSphere(transform.position, 22f,
                    LayerMask.GetMask("TrooperSensor"));
                for (int i = 0; i < hitColliders.Length; i++)
                {
                    EnemySensor enemySensor = hitColliders[i].GetComponent<EnemySensor>();
                    if (enemySensor != null)
                    {
                        enemySensor.Alert(true);
                    }
                }
            }

            if (_alert)
            {
                return;
            }

            _alert = true;
            _sphereCollider.radius *= 2;
        }

        /// <summary>
        /// At a distance of 8 the enemy moves 3 units away, at 20 it moves 5 units closer, and at
        /// 12 it stays put. Targets are snapped to the NavMesh within 5 units.
        /// </summary>
        protected virtual void KeepDistance()
        {
            if (_target != null)
            {
                _distance = Vector3.Distance(transform.position, _target.transform.position);

                if (_distance < KeepRange.x)
                {
                    _direction = transform.position - _target.transform.position;
                    _moveBehaviour.Move(NavMove(transform.position + _direction.normalized * 3, 5, -1));
                }

                if (_distance > KeepRange.y)
                {
                    _direction = _target.transform.position - transform.position;
                    _moveBehaviour.Move(NavMove(transform.position + _direction.normalized * 5, 5, -1));
                }
            }
        }

        protected virtual void KillHim()
        {
            // _distance was just set by KeepDistance for the current target, so firing needs the
            // target within 20 units.
            if (_distance > 20)
            {
                return;
            }

            if (_target != null)
            {
                // Aims 2 units above the target's position.
                _direction = _target.transform.position;
                _direction.y += 2;
                _fireBehaviour.Fire(_direction);
            }
        }

        /// <summary>
        /// Snaps a point onto the NavMesh within dist. If sampling fails, origin comes back as it
        /// is.
        /// </summary>
        public static Vector3 NavMove(Vector3 origin, float dist, int layermask)
        {
            NavMeshHit navHit;

            if (!NavMesh.SamplePosition(origin, out navHit, dist, layermask))
            {
                return origin;
            }

            return navHit.position;
        }

        [UsedImplicitly]
        protected void OnTriggerEnter(Collider other)
        {
            // Each trooper entering the sphere restarts thinking; the running loop is stopped first.
            if (other.tag == "Trooper")
            {
                _enemyList.Add(other.gameObject);
                if (_thinking != null)
                {
                    StopCoroutine(_thinking);
                }
                _thinking = StartCoroutine(Think());
            }
        }

        [UsedImplicitly]
        protected void OnTriggerExit(Collider other)
        {
            if (other.tag == "Trooper")
            {
                // Leaving the sphere only removes the trooper. The Think chain keeps running and
                // falls back to Targets.
                _enemyList.Remove(other.gameObject);
            }
        }
    }
}
