using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Hostage
{
    /// <summary>
    /// Sensor on a hostage child object; once a tagged trooper enters its trigger, the hostage is
    /// rescued and then periodically walks toward the closest living trooper in range.
    /// </summary>
    public class HostageSensor : MonoBehaviour
    {
        /// <summary>
        /// Hızlı karar alabilme yeteneği
        /// </summary>
        public float Intelligence = 1.5f;

        /// <summary>
        /// hedef trooper bu aralığın üst sınırından uzaktaysa hostage ona doğru hareket eder
        /// </summary>
        public Vector2 KeepRange = new Vector2(3.0f, 6.0f);
        /// <summary>
        /// Troopers that entered the trigger; entries are never removed on exit, only when dead.
        /// </summary>
        private List<GameObject> _trooperList;
        /// <summary>
        /// en yakın troopers
        /// </summary>
        private GameObject _target;
        private MoveBehaviour _moveBehaviour;
        private DamageTaker _damageTaker;
        private bool _move;
        /// <summary>
        /// NavMesh örnekleme yarıçapı
        /// </summary>
        private float WanderRadius;

        #region unity functions

        [UsedImplicitly]
        private void Start()
        {
            _trooperList = new List<GameObject>();
            _moveBehaviour = GetComponentInParent<MoveBehaviour>();
            _damageTaker = GetComponentInParent<DamageTaker>();
            WanderRadius = 50;
        }
#endregion


        /// <summary>
        /// list içindeki yakındaki military personellerden en yakın olanı hedef belirler
        /// </summary>
        private void FindClosestTrooper()
        {
            // Starts at MaxValue so any trooper is closer; with an empty list _target stays null
            // and the hostage does nothing.
            var dist =  float.MaxValue;
            _target = null;

            for (var i = 0; i < _trooperList.Count; i++)
            {
                var tempDist = Vector3.Distance(transform.position, _trooperList[i].transform.position);

                // Get the closest location
                if (dist > tempDist)
                {
                    _target = _trooperList[i];
                    dist = tempDist;
                }
            }
        }
        /// <summary>
        /// zekasına göre girdi okuma rutini ve karar alma rutini
        /// </summary>
        /// <returns></returns>
        private IEnumerator Think()
        {
            // Intelligence is the think period in seconds, so a smaller value reacts faster (1.5
            // means one decision every 1.5 s).
            yield return new WaitForSeconds(Intelligence);
            // A dead hostage stops the loop for good; nothing here restarts it.
            if (_damageTaker.IsDead)
            {
                yield break;
            }
            // Dead troopers are dropped first so they are never chosen as the follow target.
            CheckTrooperHealth();
            FindClosestTrooper();
            KeepDistance();

            // Each pass starts a fresh coroutine instead of looping, so calling StartThinking
            // twice runs two loops in parallel.
            StartCoroutine(Think());
        }

        /// <summary>
        /// releated trooper list; remove dead
        /// </summary>
        private void CheckTrooperHealth()
        {
            // Removal is deferred to a second pass so the list is not modified while indexing over
            // it.
            var removeList = new List<GameObject>();

            for (var i = 0; i < _trooperList.Count; i++)
            {
                var target = _trooperList[i];

                // Every listed trooper must carry a DamageTaker, otherwise this throws.
                var health = target.GetComponent<DamageTaker>();
                if (health.IsDead)
                {
                    removeList.Add(target);
                }
            }

            for (var i = 0; i < removeList.Count; i++)
            {
                var target = removeList[i];
                _trooperList.Remove(target);
            }
        }
        private void KeepDistance()
        {
            if (_target != null)
            {
                var distFromTarget = Vector3.Distance(transform.position, _target.transform.position);

                // Only the upper bound of KeepRange is read; inside 6 units the hostage stops by
                // moving to its own position.
                if (distFromTarget > KeepRange.y)
                {
                    // The target position is snapped to the nearest NavMesh point within
                    // WanderRadius (50), using all areas.
                    _moveBehaviour.Move(NavMove((_target.transform.position), WanderRadius, -1));

                }
                else
                {
                    if (!_move)
                    {
                        _moveBehaviour.Move(transform.position);
                    }
                    else
                    {
                        _moveBehaviour.Move(transform.position * Time.deltaTime);
                        _move = false;
                    }
                }
            }
        }
        /// <summary>
        /// closest navmesh point within distance
        /// </summary>
        /// <param name="origin"></param>
        /// <param name="dist"></param>
        /// <param name="layermask"></param>
        /// <returns></returns>
        public static Vector3 NavMove(Vector3 origin, float dist, int layermask)
        {
            // If sampling finds no point within dist, origin comes back as it is.
            NavMeshHit navHit;

            if (!NavMesh.SamplePosition(origin, out navHit, dist, layermask))
            {
                return origin;
            }
            return navHit.position;
        }

        #region trigger functions
        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            // Other rescued hostages, and their sensors, are also tagged Trooper, so the Hostage
            // check on the collider's object and its parents keeps them from counting as escorts.
            if (other.tag == "Trooper" && other.gameObject.GetComponentInParent<Hostage>() == null)
            {
                _trooperList.Add(other.gameObject);
                // Retagging both parent and sensor makes this hostage trigger level volumes and
                // pickups like a trooper.
                transform.parent.tag = "Trooper";
                gameObject.tag = "Trooper";
                //eğer ki rescued tetiklenmediyse 
                if (!GetComponentInParent<Hostage>().IsRescued)
                {
                    GetComponentInParent<Hostage>().Rescued();
                }
            }
        }
        #endregion


        /// <summary>
        /// Must be called after Start so _damageTaker and the list exist.
        /// </summary>
        public void StartThinking()
        {
            StartCoroutine(Think());

        }
    }
}
