/*
 * Target tracking for a trooper, driven by its trigger collider. Objects tagged EnemyTrooper that
 * enter are added to _trooperList and restart Think; leaving removes them. Each Think pass drops
 * dead entries and picks the nearest enemy, or falls back to Targets. It then turns toward the
 * target, holds a distance inside KeepRange and fires through FireBehaviour. The pass ends by
 * scheduling the next one as a new coroutine. MoveBehaviour, FireBehaviour and DamageTaker come
 * from parent objects in Start. An entering "Trooper" whose parent has an NpcTrooperMediator is
 * told to Join, unless this sensor's parent is named NpcTrooper.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Entity.Trooper;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour
{
    public class TrooperSensor : MonoBehaviour
    {
        /// <summary>
        /// Fallback used only when no tracked enemy remains. The last living entry in the list
        /// becomes the target.
        /// </summary>
        public List<GameObject> Targets; 
        /// <summary>
        /// Enemies currently inside the trigger, in the order they entered.
        /// </summary>
        protected  List<GameObject> _trooperList;
        public GameObject _target;
        protected MoveBehaviour _moveBehaviour;
        protected FireBehaviour _fireBehaviour;
        protected DamageTaker _damageTaker;
        /// <summary>
        /// Stays at float.MaxValue when nothing is tracked, which makes Think slow to its idle
        /// rate.
        /// </summary>
        private float _minDistance;
        /// <summary>
        /// Scratch list, so dead troopers are removed after the scan rather than during it.
        /// </summary>
        private List<GameObject> _gameObjects;
        /// <summary>
        /// Passes per second; the wait is 1 / _intelligence, so 10 gives 0.1 s and 0.5 gives 2 s.
        /// </summary>
        private float _intelligence = 10;
        public Vector3 _direction;
        private float _distance;
        public bool IsActive = false;
        /// <summary>
        /// x is the nearest and y the farthest distance this trooper keeps from its target.
        /// </summary>
        public Vector2 KeepRange = new Vector2(10, 15);

        private bool _notJoined = true;
        private Coroutine _thinking;


        [UsedImplicitlyAttribute]
        protected void Start()
        {
            _trooperList = new List<GameObject>();
            _moveBehaviour = GetComponentInParent<MoveBehaviour>();
            _fireBehaviour = GetComponentInParent<FireBehaviour>();
            _damageTaker = GetComponentInParent<DamageTaker>();
            _gameObjects = new List<GameObject>();
        }

        /// <summary>
        /// Rate used while the nearest enemy is within 15. Values of 0.1 or less are ignored and
        /// the previous rate stays.
        /// </summary>
        public float Intelligence { get; set; }

        public virtual IEnumerator Think()
        {
            yield return new WaitForSeconds(1 / _intelligence);
            // An inactive sensor ends this pass without scheduling another, so thinking stops
            // until an enemy enters the trigger again.
            if (!IsActive)
            {
                StopCoroutine(Think());
                yield break;
            }

            // A dead trooper stops thinking for good.
            if (_damageTaker.IsDead)
                yield break;

            CheckTrooperHealth();
            FindClosestTrooper();

            // When the nearest tracked enemy is farther than 15 (or none is tracked), thinking drops
            // to 0.5 passes per second, i.e. one every 2 s. Closer than that, the Intelligence rate
            // is used if it is above 0.1.
            if(_minDistance > 15)
                _intelligence = 0.5f;
            else if (Intelligence > 0.1f)
                _intelligence = Intelligence;

            Look();
            KeepDistance();
            KillHim();
            // Each pass starts a fresh coroutine rather than looping, and _thinking keeps the
            // newest one so OnTriggerEnter can stop it.
            _thinking = StartCoroutine(Think());
        }

        protected void FindClosestTrooper()
        {
            _minDistance = float.MaxValue;
            _target = null;
            for (var i = 0; i < _trooperList.Count; i++)
            {
                var trooper = _trooperList[i];
                // A destroyed entry clears the whole list and returns at once. Any nearer entry
                // found before it stays as the target, and the Targets fallback is skipped.
                if (trooper == null)
                {
                    _trooperList.Clear();
                    return;
                }
                _distance = Vector3.Distance(transform.position, trooper.transform.position);

                if (_minDistance > _distance)
                {
                    _target = trooper;
                    _minDistance = _distance;
                }               
            }

            // The loop does not break, so the last living entry wins. _minDistance stays at
            // float.MaxValue, so Think drops to one pass every 2 s.
            if (_target == null)
            {
                foreach (var target in Targets)
                {
                    if (target != null)
                    {
                        var damageTaker = target.GetComponent<DamageTaker>();
                        if (damageTaker != null && !damageTaker.IsDead)
                        {
                            _target = target;
                        }
                    }                   
                }
            }
        }

        /// <summary>
        /// Removes tracked troopers whose DamageTaker reports dead. Entries that are null or have
        /// no DamageTaker are kept.
        /// </summary>
        protected void CheckTrooperHealth()
        {
            _gameObjects.Clear();
            for (var i = 0; i < _trooperList.Count; i++)
            {
                var trooper = _trooperList[i];
                if (trooper == null) continue;
                var damageTaker = trooper.GetComponent<DamageTaker>();
                if (damageTaker == null) continue;
                if (damageTaker.IsDead)
                {
                    _gameObjects.Add(trooper);
                }
            }

            for (var i = 0; i < _gameObjects.Count; i++)
            {
                var go = _gameObjects[i];
                _trooperList.Remove(go);
            }
        }

        protected virtual void Look()
        {
            if (_target != null)
            {
                _moveBehaviour.Look(_target.transform.position);
            }
        }

        protected virtual void KeepDistance()
        {
            if (_target != null)
            {
                _distance = Vector3.Distance(transform.position, _target.transform.position);
                // Example with KeepRange (10, 15): at 8 units it steps 3 units straight away from
                // the target, at 20 it steps 3 units toward it, and between 10 and 15 it does not
                // move.
                if (_distance < KeepRange.x)
                {
                    _direction = transform.position - _target.transform.position;
                    _moveBehaviour.Move(transform.position + _direction.normalized * 3);
                }

                if (_distance > KeepRange.y)
                {
                    _direction = _target.transform.position - transform.position;
                    _moveBehaviour.Move(transform.position + _direction.normalized * 3);
                }
            }
        }

        protected virtual void KillHim()
        {
            if (_target != null)
            {
                // Aims 2 units above the target's position. Fire ignores the call while a burst is
                // running.
                _direction = _target.transform.position;
                _direction.y += 2;
                _fireBehaviour.Fire(_direction);
            }
        }

        [UsedImplicitlyAttribute]
        protected void OnTriggerEnter(Collider other)
        {
            // Every entering enemy restarts thinking: the running loop is stopped first, so only
            // one loop runs.
            if (other.tag == "EnemyTrooper")
            {
                // No duplicate check: a second collider on the same object adds it again, and
                // Remove in OnTriggerExit takes out only one occurrence.
                _trooperList.Add(other.gameObject);
                if (_thinking != null)
                {
                    StopCoroutine(_thinking);
                }
                _thinking = StartCoroutine(Think());
            }

            // Sensors whose parent is named NpcTrooper never recruit; this line needs the sensor
            // to have a parent.
            if (transform.parent.name == "NpcTrooper")
            {
                return;
            }

            if (other.gameObject.tag == "Trooper" && other.GetComponentInParent<NpcTrooperMediator>() != null)
            {
                NpcTrooperMediator npcTrooper = other.GetComponentInParent<NpcTrooperMediator>();
                if (npcTrooper != null)
                {
                    // Recruits the NPC whose collider entered this trigger.
                    npcTrooper.Join();
                    _notJoined = false;
                }
                else
                {
                    _notJoined = false;
                }
            }
        }

        [UsedImplicitlyAttribute]
        protected void OnTriggerExit(Collider other)
        {
            if (other.tag == "EnemyTrooper")
            {
                _trooperList.Remove(other.gameObject);
            }
        }
    }
}
