/*
 * Pooled thrown grenade that follows the bullet's pool pattern. Pool preloads copies under
 * PoolableManager, and Get dequeues one; Wake places it at origin and gives it a ballistic
 * velocity toward target. Its first collision with Ground sets _exploded, and after
 * _explosionTime, Explode damages, breaks and pushes what lies within _radius, hides the model,
 * notifies the level camera and plays a detached effect. Four seconds later WaitForEffect
 * re-attaches the effect and returns the grenade, and Sleep clears _exploded for the next throw.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.DestoryObject;
using Assets.Scripts.Project.Entity.Level;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Gun
{
    [RequireComponent(typeof(Rigidbody))]
    public class Grenade : EventView
    {
        private static readonly Vector3 SleepPosition = Vector3.one * 1000;
        private static Transform _poolableManager;
        private const string PoolName = "Grenade";
        private static Queue<GameObject> _pool;
        public ParticleSystem Effect;

        private float _radius = 10f;
        private float _damage = 300f;
        private float _explosionTime = 1.0f;
        private bool _exploded;
        public GameObject Model;

        public static void Pool(int count)
        {
            var manager = GameObject.Find("PoolableManager");
            if (manager != null)
            {
                _poolableManager = manager.transform;
            }
            else
            {
                Debug.LogWarning("Please add PoolableManager prefab to this scene.");
            }

            _pool = new Queue<GameObject>();
            for (var i = 0; i < count; i++)
            {
                var prefab = Resources.Load<GameObject>("Poolable/Grenade");
                var o = Instantiate(prefab);
                o.name = PoolName;
                o.transform.SetParent(_poolableManager);
                o.transform.localPosition = SleepPosition;
                o.transform.localEulerAngles = Vector3.zero;
                o.transform.localScale = Vector3.one;
                _pool.Enqueue(o);
            }
        }

        /// <summary>
        /// Returns null when the pool is empty.
        /// </summary>
        public static GameObject Get(Transform origin, Vector3 target)
        {
            if (_pool.Count == 0)
            {
                Debug.LogWarning("No object in pool with key " + PoolName + ". Increase pool count.");
                return null;
            }

            var o = _pool.Dequeue();
            o.GetComponent<Grenade>().Wake(origin, target);
            return o;
        }

        public static void Return(GameObject used)
        {
            used.GetComponent<Grenade>().Sleep();
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;
            _pool.Enqueue(used);
        }

        public void Wake(Transform origin, Vector3 target)
        {
            // The effect is looked up again on each Wake because Explode detaches it;
            // WaitForEffect makes it a child again before the grenade is returned.
            Effect = GetComponentInChildren<ParticleSystem>();
            
            GetComponent<Collider>().enabled = true;
            GetComponent<Rigidbody>().isKinematic = false;
            // Model and trail are turned off by Explode, not by Sleep, so they have to be restored
            // here.
            Model.SetActive(true);
            GetComponent<TrailRenderer>().enabled = true;
            transform.position = origin.position;
            AddForceToPoint(target);
        }

        private void Sleep()
        {
            GetComponent<Collider>().enabled = false;
            GetComponent<Rigidbody>().isKinematic = true;
            _exploded = false;
        }
       
        [UsedImplicitly]
        private void OnCollisionEnter(Collision collision)
        {
            if (collision.gameObject.tag == "Ground" && !_exploded)
            {
                _exploded = true;
                StartCoroutine(Explode(collision));
            }
        }

        /// <summary>
        /// phisics calculations
        /// find proper angle for distance
        /// </summary>
        /// <param name="target"></param>
        private void AddForceToPoint(Vector3 target)
        {
            var body = GetComponent<Rigidbody>();
            // Launch speed solves projectile motion at a fixed 45 degrees: v = (1/cos a) *
            // sqrt(0.5 g R^2 / (R tan a + h)), where h is positive when the grenade is above the
            // target. Example: g 9.81, R 10 and h 0 give v = 9.90, with vertical and forward parts
            // of 7.00 each, a flight time of 1.43 s and a distance of 10. If the target is higher
            // above the grenade than its horizontal distance, the denominator is zero or negative
            // and no real speed results.
            var gravity = Physics.gravity.magnitude;

            //angle of force 
            var angle = 45 * Mathf.Deg2Rad;
            
            //positions in the same plane
            var targetPosSameAsUs = new Vector3(target.x, 0, target.z);
            var ourPosSameAsTarget = new Vector3(transform.position.x, 0, transform.position.z);
            
            //distance between them
            var range = Vector3.Distance(targetPosSameAsUs, ourPosSameAsTarget);
            
            //difference in heights of positions
            var heightOffset = transform.position.y - target.y;

            //calculate force value with given angle, range and height difference.
            var calculatedForce =
                (1 / Mathf.Cos(angle)) * Mathf.Sqrt((0.5f * gravity * Mathf.Pow(range, 2)) /
                                                   (range * Mathf.Tan(angle) + heightOffset));

            //calculate force vector
            var forceVector = new Vector3(0, calculatedForce * Mathf.Sin(angle),
                calculatedForce * Mathf.Cos(angle));

            //angle change in hitpoint.
            var angleP = Vector3.Angle(Vector3.forward, targetPosSameAsUs - ourPosSameAsTarget) *
                         (target.x > transform.position.x ? 1 : -1);

            //all steps start with 0,0,0, so rotation is must have for calculated point.
            var finalVector = Quaternion.AngleAxis(angleP, Vector3.up) * forceVector;
            // The velocity is built along +z and then turned about the up axis by the angle to the
            // target. Vector3.Angle runs from 0 to 180 and is negated when the target lies at
            // lower x, so a target straight along +x gives 90 degrees.
            body.velocity = finalVector;
            // Adds a random spin of at most 1 rad/s in magnitude.
            body.angularVelocity = Random.insideUnitSphere;
        }

        private IEnumerator Explode(Collision collision)
        {
            yield return new WaitForSeconds(_explosionTime);
            
            var explosionPos = transform.position;
            // Searches around where the grenade lies once the delay ends, not around the original
            // contact point.
            var colliders = Physics.OverlapSphere(explosionPos, _radius);
            foreach (var col in colliders)
            {
                // Only a DamageTaker on the collider's own object is found here, unlike the parent
                // search for DestroyObject below.
                var dt = col.gameObject.GetComponent<DamageTaker>();
                if (dt != null)
                {
                    // Falloff is linear. At 4 units from the centre with radius 10, the damage is
                    // 300 * 0.6 = 180.
                    var value = _damage * CalculateExplosionValue(transform.position, col.transform.position, _radius);
                    dt.Damage(value);    
                }
                
                DestroyObject destroyObject = col.gameObject.GetComponentInParent<DestroyObject>();
                if (destroyObject != null)
                {
                    destroyObject.TakeHit();
                }
                
                var rb = col.GetComponent<Rigidbody>();
                if (rb != null)
                {
                    if (rb.gameObject.layer == 23)
                    {
                        // Bodies on layer 23 are made non-kinematic first, so the explosion force
                        // can move them.
                        rb.isKinematic = false;
                    }
                    // Applies force 300 across _radius with an upward modifier of 3.
                    rb.AddExplosionForce(300, transform.position, _radius, 3.0f);
                }
                
                Mine mine = col.gameObject.GetComponent<Mine>();
                if (mine != null)
                {
                    // A mine inside the radius is set off as well.
                    mine.TakeHit();
                }
            }
            Model.SetActive(false);
            LevelCamera.main.GetComponentInParent<LevelCameraMediator>().OnExplosion();

            // Detaching keeps the effect fixed in world space at a set rotation, however the
            // grenade is lying.
            Effect.transform.SetParent(null);
            Effect.transform.eulerAngles = new Vector3(-90, 0, 0);
            Effect.Play();
            GetComponent<TrailRenderer>().enabled = false;
            StartCoroutine(WaitForEffect());
            
        }
        private IEnumerator WaitForEffect()
        {
            yield return new WaitForSeconds(4);
            Effect.transform.SetParent(transform);
            Effect.gameObject.transform.localPosition = Vector3.zero;

            Return(gameObject);
            
        }

        /// <summary>
        /// Returns a linear factor that runs from 1 at the centre to 0 at aRange, and is 0 beyond
        /// it.
        /// </summary>
        private static float CalculateExplosionValue(Vector3 aSource, Vector3 aTarget, float aRange)
        {
            var distance = (aTarget - aSource).magnitude;
            if (distance > aRange)
                return 0;
            return 1 - distance / aRange;
        }
    }
}
