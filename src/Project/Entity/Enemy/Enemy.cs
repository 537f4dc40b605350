/*
 * Drives one soldier enemy. It passes move, fire and grenade commands to behaviour components on
 * the same object, and applies the suit and weapon data the mediator supplies. It also runs the
 * death sequence and keeps a static pool of reusable "EnemyTemp" objects. Pool(count) must run
 * before Get or Return, because both read the static queue it creates. Get takes an object from
 * the queue, parents it and revives it through Wake(origin). After a death, Destroy either sends a
 * temp enemy back through Return or dispatches Dead and removes the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Trooper;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Trooper;
using UnityEngine;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class Enemy : EventView, IMortal, IEnemy
    {
        public GameObject ImpactEffect;

        public SkinnedMeshRenderer BodyModel;

        /// <summary>
        /// Scales the weapon's damage inside SetWeapon, so it must be set before that call. For
        /// example, weapon Damage 10 with multiplier 1.5 gives the fire behaviour 15.
        /// </summary>
        public float DamageMultiplier = 1;

        public string Id;

        public MeshFilter WeaponModel;

        private MoveBehaviour _moveBehaviour;
        private GrenadeThrower _grenadeThrower;
        private FireBehaviour _fireBehaviour;
        private DamageTaker _damageTaker;

        /// <summary>
        /// Key the mediator looks up in the item model when it registers, to pick this enemy's
        /// weapon.
        /// </summary>
        public string Weapon = "ak47";

        public EnemySensor EnemySensor;

        public EnemyType Type;

        public CollectibleType DropItemType;
        private Animator _animator;

        public void Throw(Vector3 target)
        {
            _grenadeThrower.Throw(target);
        }

        public void Move(Vector3 target)
        {
            _moveBehaviour.Move(target);
        }

        public void SetSuit(EnemySuitVo suitVo)
        {
            BodyModel.sharedMesh = suitVo.Model;
            // Creates one material slot per MaterialCount and fills every slot with the same
            // material, so a count of 3 gives three copies.
            Material[] mats = new Material[suitVo.MaterialCount];
            for (int i = 0; i < mats.Length; i++)
            {
                mats[i] = suitVo.Material;
            }

            BodyModel.sharedMaterial = suitVo.Material;
            BodyModel.materials = mats;
        }

        public void TurnBack()
        {
            // _moveBehaviour is only assigned by the Wake overloads, so before either one runs
            // this call does nothing.
            if (_moveBehaviour != null)
            {
                _moveBehaviour.TurnBack();
            }
        }

        public void Fire(Vector3 target)
        {
            _fireBehaviour.Fire(target);
        }

        /// <summary>
        /// PreDead goes out first so the mediator can score and report the kill right away. The
        /// object itself lingers for the seconds the Destroy coroutine takes.
        /// </summary>
        public void Dead()
        {
            dispatcher.Dispatch(EnemyEvent.PreDead);
            StartCoroutine(Destroy());
        }

        /// <summary>
        /// Fetches FireBehaviour here instead of relying on Wake, because the mediator calls this
        /// at registration.
        /// </summary>
        public void SetWeapon(ItemVo weapon)
        {
            _fireBehaviour = GetComponent<FireBehaviour>();
            _fireBehaviour.AttackCount = weapon.RaundPerAttack;
            _fireBehaviour.AttackRange = weapon.Range;
            _fireBehaviour.AttackSpeed = weapon.AttackSpeed;
            _fireBehaviour.Damage = weapon.Damage * DamageMultiplier;
            _fireBehaviour.SkillType = weapon.SkillType;
            _fireBehaviour.ClipName = weapon.Asset.AudioClip.name;
            WeaponModel.sharedMesh = weapon.Asset.Model;
            // Moves the muzzle effect under the weapon mesh with a small local offset, so the
            // effect follows the gun.
            _fireBehaviour.FireEffect.transform.SetParent(WeaponModel.gameObject.transform);
            _fireBehaviour.FireEffect.transform.localPosition = new Vector3(-0.01f, 0, 0);
        }

        public void Damaged()
        {
            EnemySensor.Alert();
        }

        /// <summary>
        /// Wakes an enemy placed in the scene or spawned by a base. It caches sibling components,
        /// initialises movement and the sensor, enlarges the body to 1.2 scale and marks bosses on
        /// the damage taker.
        /// </summary>
        public void Wake()
        {
            _moveBehaviour = GetComponent<MoveBehaviour>();
            _moveBehaviour.Init();
            _grenadeThrower = GetComponent<GrenadeThrower>();
            _fireBehaviour = GetComponent<FireBehaviour>();
            _damageTaker = GetComponent<DamageTaker>();
            EnemySensor = GetComponentInChildren<EnemySensor>();
            _animator = GetComponentInChildren<Animator>();
            EnemySensor.Init();
            transform.localScale = Vector3.one *1.2f;
            if (Type == EnemyType.Boss)
            {
                _damageTaker.IsBoss = true;
            }
            

        }

        /// <summary>
        /// Wakes a pooled enemy. Unlike Wake(), it revives the damage taker and fire behaviour and
        /// does not call _moveBehaviour.Init.
        /// </summary>
        public void Wake(Transform origin)
        {
            _moveBehaviour = GetComponent<MoveBehaviour>();
            _grenadeThrower = GetComponent<GrenadeThrower>();
            _fireBehaviour = GetComponent<FireBehaviour>();
            _damageTaker = GetComponent<DamageTaker>();
            // A pooled enemy is still inactive here, so its children are searched inactive too.
            EnemySensor = (EnemySensor) gameObject.GetComponentInChildren(typeof(EnemySensor), true);
            _animator = (Animator) gameObject.GetComponentInChildren(typeof(Animator), true);
            EnemySensor.Init();
            if (Type == EnemyType.Boss)
            {
                _damageTaker.IsBoss = true;
            }
            transform.localScale = Vector3.one * 1.2f;
            _damageTaker.Revert();
            _fireBehaviour.Alive();
            // Gives a random yaw between 0 and 360 degrees, so reused enemies do not all face the
            // same way.
            transform.localRotation = Quaternion.Euler(0,Random.value*360,0);
            // Get has already parented the object to origin, so a zero local position puts the
            // enemy exactly there.
            transform.localPosition =Vector3.zero;
        }

        /// <summary>
        /// Local position, under the pool parent, where idle pooled objects wait.
        /// </summary>
        private static readonly Vector3 SleepPosition = Vector3.one *1000;
        
        /// <summary>
        /// Clears sensor state and the Die animator flag, so a reused enemy starts its next life
        /// alive and calm.
        /// </summary>
        private void Sleep()
        {
            EnemySensor.Reset();
            _animator.SetBool("Die",false);
        }

        public void DropItem()
        {
            dispatcher.Dispatch(EnemyEvent.DropItem);
        }

        /// <summary>
        /// Shared parent for all idle pooled objects. It stays null when no "PoolableManager"
        /// object exists, and the objects then sit at the scene root.
        /// </summary>
        private static Transform _poolableManager;

        private const string PoolName = "EnemyTemp";

        /// <summary>
        /// Static FIFO queue shared by every Enemy. It is null until Pool runs, and objects
        /// returned first are handed out again first.
        /// </summary>
        private static Queue<GameObject> _pool;


        /// <summary>
        /// Decides at the end of Destroy whether the object goes back to the pool or is destroyed.
        /// </summary>
        public bool IsTempEnemy;


        /// <summary>
        /// Loads the prefab from Resources on each pass and creates count inactive copies at the
        /// sleep position. Calling it again starts a new queue.
        /// </summary>
        public static void Pool(int count)
        {
            var manager = GameObject.Find("PoolableManager");
            if (manager != null)
            {
                _poolableManager = manager.transform;
            }

            _pool = new Queue<GameObject>();
            for (int i = 0; i < count; i++)
            {
                var go = Resources.Load<GameObject>("Poolable/" + PoolName);
                var used = Instantiate(go);
                used.name = PoolName;
                used.transform.SetParent(_poolableManager);
                used.transform.localPosition = SleepPosition;
                used.transform.localEulerAngles = Vector3.zero;
                used.transform.localScale = Vector3.one;
                used.SetActive(false);
                _pool.Enqueue(used);
            }
        }


        /// <summary>
        /// Returns null with a warning when the queue is empty, and EnemyBase.Spawn then retries
        /// later. The returned object is still inactive, so the caller must activate it.
        /// </summary>
        public static GameObject Get(Transform origin)
        {
            if (_pool.Count == 0)
            {
                Debug.LogWarning("No object in pool with key " + PoolName + ". Increase pool count.");
                return null;
            }

            var used = _pool.Dequeue();
            used.transform.SetParent(origin);
            var enemy = used.GetComponent<Enemy>();
            enemy.Wake(origin);
            return used;
        }

        /// <summary>
        /// Resets the enemy and its transform the same way Pool prepares new objects, then queues
        /// it for the next Get.
        /// </summary>
        public static void Return(GameObject used)
        {
            used.GetComponent<Enemy>().Sleep();
            used.transform.SetParent(_poolableManager);
            used.transform.localPosition = SleepPosition;
            used.transform.localEulerAngles = Vector3.zero;
            used.transform.localScale = Vector3.one;
            _pool.Enqueue(used);
        }
        
        /// <summary>
        /// Holds the corpse for 2 s, plays the Animation, then waits 4 s more, about 6 s in total
        /// after Dead. Without an Animation component it stops after the warning, and the object
        /// stays as it is.
        /// </summary>
        public IEnumerator Destroy()
        {
            yield return new WaitForSeconds(2f); 
            _animationParent = gameObject.GetComponent<Animation>();

            if (_animationParent == null)
            {
                Debug.LogWarning("Destroy animation component is missing: " + gameObject.name);
                yield break;
            }
            _animationParent.Play();
            yield return new WaitForSeconds(4f); 
            if (IsTempEnemy)
            {
                Return(gameObject);
                yield break;
            }

            dispatcher.Dispatch(EnemyEvent.Dead);
			// A child named "enemy" is detached before the root is destroyed, so that child stays
			// in the scene.
			var cursor = transform.Find("enemy");
			
			if (cursor != null)
			{
                cursor.SetParent(null);
            }
			Destroy(gameObject);
        }

        private Animation _animationParent;
    }
}
