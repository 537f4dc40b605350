/*
 * Pooled projectile. Pool loads count copies of the Bullet resource, parks them under
 * PoolableManager and fills the bullet-type-to-tag map; it must run before Get or Return. Get
 * dequeues a bullet, and Wake arms it with damage, trail style, tag, velocity, sound and a
 * lifetime coroutine. Flight ends through Remove, which runs on lifetime expiry, on touching a
 * scenery tag or after Hit. Remove hands the bullet back through Return, which turns its physics
 * off via Sleep and enqueues it again.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Entity.DestoryObject;
using Assets.Scripts.Project.Entity.Enemy;
using JetBrains.Annotations;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.Entity.Gun
{
    [RequireComponent(typeof(Rigidbody))]
    public class Bullet : MonoBehaviour
    {
        /// <summary>
        /// This is a parking spot relative to PoolableManager, because it is assigned as
        /// localPosition.
        /// </summary>
        private static readonly Vector3 SleepPosition = Vector3.one * 1000;
        private static Transform _poolableManager;
        private const string PoolName = "Bullet";
        private static Queue<GameObject> _pool;

        private Collider _collider;
        private Rigidbody _rigidbody;
        private TrailRenderer _trailRenderer;
        private bool _active;
        private Coroutine _destroyCoroutine;
        private Dictionary<string, AudioSource> _audioSourceMap;
        private List<string> _removeTagList;
        /// <summary>
        /// Static and rebuilt by each Pool call; Wake reads the tag for the bullet type from here.
        /// </summary>
        private static Dictionary<BulletType, string> _tagMap;
        private float _damage = 10;
        private float _range = 0.7f;

        public GameObject ImpactEffect;
        
        /// <summary>
        /// Wake indexes this by (int)skillType, so it needs an entry for every skill value that
        /// reaches Wake.
        /// </summary>
        [Header("0:Red - 1:Green - 2:Blue")]
        public BulletStyle[] StyleMap;
        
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

            _tagMap = new Dictionary<BulletType, string>();
            _tagMap.Add(BulletType.Trooper, "TrooperBullet");
            _tagMap.Add(BulletType.Enemy, "EnemyBullet");

            _pool = new Queue<GameObject>();
            for (var i = 0; i < count; i++)
            {
                var prefab = Resources.Load<GameObject>("Poolable/Bullet");
                var o = Instantiate(prefab);
                o.name = PoolName;
                o.transform.SetParent(_poolableManager);
                o.transform.localPosition = SleepPosition;
                o.transform.localEulerAngles = Vector3.zero;
                o.transform.localScale = Vector3.one;
                _pool.Enqueue(o);
            }
        }

        public static GameObject Get(Transform origin, float damage, float range, float speed, BulletType type, string soundEffect,
            SkillType skillType)
        {
            // An empty pool returns null, so callers must check the result.
            if (_pool.Count == 0)
            {
                Debug.LogWarning("No object in pool with key " + PoolName + ". Increase pool count.");
                return null;
            }

            var o = _pool.Dequeue();
            o.GetComponent<Bullet>().Wake(origin, damage, range, speed, type, soundEffect, skillType);
            return o;
        }

        public static void Return(GameObject used)
        {
            used.GetComponent<Bullet>().Sleep();
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;
            _pool.Enqueue(used);
        }
        
        [UsedImplicitly]
        private void Start()
        {
            // Wake uses these fields, so a bullet can only be woken after its Start has run.
            _collider = GetComponent<Collider>();
            _rigidbody = GetComponent<Rigidbody>();
            _trailRenderer = GetComponent<TrailRenderer>();

            _audioSourceMap = new Dictionary<string, AudioSource>();
            _removeTagList = new List<string>{ "Ground", "Other", "House", "Rock", "Tree" };
            
            foreach (Transform child in transform)
            {
                // Sounds are keyed by child object name, and Wake plays the one whose name equals
                // the audio key. Two children with the same name would make Add throw.
                _audioSourceMap.Add(child.gameObject.name, child.GetComponent<AudioSource>());
            }
        }

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            // Hitting scenery plays the impact effect attached to the hit object and ends the
            // flight. The effect is brought back under the bullet two seconds later.
            if (_removeTagList.Contains(other.gameObject.tag))
            {
                ImpactEffect.transform.SetParent(other.gameObject.transform);
                ImpactEffect.GetComponent<ParticleSystem>().Play();
                StartCoroutine(ImpactEffectSetParent());
                Remove();

            }

            // The tag set in Wake decides which targets are allowed. Enemy bullets hit Trooper and
            // Civil; trooper bullets hit EnemyTrooper, Destroyable and Civil.
            if (gameObject.tag == "EnemyBullet")
            {
                if (other.gameObject.tag == "Trooper" || other.gameObject.tag == "Civil")
                {
                    Hit(other);
                }
                
            }
            
            if (gameObject.tag == "TrooperBullet")
            {
                if (other.gameObject.tag == "EnemyTrooper" || other.gameObject.tag == "Destroyable" || other.gameObject.tag=="Civil")
                {
                    Hit(other);
                }
            }
        }

        [UsedImplicitly]
        private void OnTriggerExit(Collider other)
        {
            if (_removeTagList.Contains(other.gameObject.tag))
            {
                Remove();
            }
            
        }

        private void Hit(Collider other)
        {
            // A DamageTaker anywhere up the hierarchy takes the damage first; a DestroyObject is
            // used only when there is none. The bullet is removed in every case.
            DamageTaker dt = other.gameObject.GetComponentInParent<DamageTaker>();

            if (dt != null)
            {
                dt.Damage(_damage);
            }
            else
            {
                DestroyObject destroyObject = other.gameObject.GetComponentInParent<DestroyObject>();
                if (destroyObject !=null)
                {
                    destroyObject.TakeHit();
                }
                else
                {
                    Debug.LogWarning("Not a destroy Object for bullet.");
                }
            }
            Remove();
        }

        private void Remove()
        {
            // A bullet already returned (a second trigger in the same physics step) is not
            // enqueued again.
            if (!_active)
            {
                return;
            }
            // Stopping the lifetime coroutine keeps it from removing this bullet after a later Get
            // has reused it, since by then _active would be true again.
            if (_destroyCoroutine != null)
            {
                StopCoroutine(_destroyCoroutine);
                _destroyCoroutine = null;
            }
            _active = false;
            Return(gameObject);
        }

        public void Wake(Transform origin, float damage, float range, float speed, BulletType type, string audioKey, SkillType skillType)
        {
            _damage = damage;
            _range = range;
            
            _collider.enabled = true;
            _rigidbody.isKinematic = false;
            _trailRenderer.enabled = true;
            
            // Example: skillType 1 takes the second StyleMap entry for gradient, width and trail
            // time.
            _trailRenderer.colorGradient = StyleMap[(int) skillType].Gradient;
            _trailRenderer.widthMultiplier = StyleMap[(int) skillType].Width;
            _trailRenderer.time = StyleMap[(int) skillType].Time;

            transform.position = origin.position;
            transform.rotation = origin.rotation;

            // The dictionary indexer throws KeyNotFoundException for a type that Pool did not map.
            gameObject.tag = _tagMap[type];
            
            // Velocity points along the origin's forward axis. isKinematic was cleared above, so
            // this velocity takes effect.
            _rigidbody.velocity = origin.forward * speed;
            _active = true;

            // An unknown key plays no sound.
            if (_audioSourceMap.ContainsKey(audioKey))
            {
                _audioSourceMap[audioKey].Play();  
            }
            
            _destroyCoroutine = StartCoroutine(Destroy());

        }

        private void Sleep()
        {
            _collider.enabled = false;
            _trailRenderer.enabled = false;
            _rigidbody.isKinematic = true;
        }

        public IEnumerator Destroy()
        {   
            // _range acts as a lifetime in scaled seconds. With range 0.7, the bullet is returned
            // 0.7 s after Wake unless something removes it first.
            yield return new WaitForSeconds(_range);

            if (_active)
            {
                Remove();  
            }
        }

        public IEnumerator ImpactEffectSetParent()
        {
            yield return new WaitForSeconds(2);
            // Puts the effect back at a fixed local offset on the bullet, so the next scenery hit
            // can use it again.
            ImpactEffect.transform.SetParent(gameObject.transform);
            ImpactEffect.transform.localPosition =new Vector3(0, 0, -1.8f);
            
        }
    }
    
    /// <summary>
    /// Trail look for one skill type, serialized so each entry can be set in the inspector.
    /// </summary>
    [System.Serializable]
    public class BulletStyle
    {
        public float Width;
        public float Time;
        public Gradient Gradient;
    }
}
