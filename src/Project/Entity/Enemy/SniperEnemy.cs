/*
 * Sniper enemy view that keeps its health in Vo and its firing stats in a sibling FireBehaviour.
 * Its mediator creates Vo and calls SetWeapon, which copies the looked-up item's stats, sound name
 * and mesh into FireBehaviour and the weapon model. A TrooperBullet trigger destroys the bullet
 * and applies damage. The hit that takes health across zero starts Die, which moves the object to
 * layer 0 and blinks its children before destroying it.
 */
using System.Collections;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Model.Enemy;
using Assets.Scripts.Project.Model.Item;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Entity.Enemy
{
    public class SniperEnemy : EventView
    {
        public EnemyVo Vo;
        public int SniperHealth = 100;
        public int SniperAttack = 50;
        public string Weapon = "ak47";
        private FireBehaviour _fireBehaviour;
        public MeshFilter WeaponModel;

        [UsedImplicitly]
        private void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.tag == "TrooperBullet")
            {
                Destroy(other.gameObject);
                // Every trooper bullet deals a fixed 5 here, whatever damage the bullet itself
                // carries.
                OnReceiveDamage(5);
            }
        }
        
        [UsedImplicitly]
        protected override void Start()
        {
            base.Start();
            _fireBehaviour = GetComponent<FireBehaviour>();
            // SetWeapon also writes Damage, so whichever of the two runs last sets the value.
            _fireBehaviour.Damage = SniperAttack;
        }

        public void OnReceiveDamage(float damage)
        {
            // Damage keeps arriving during the flash coroutine; only the hit that takes health to
            // zero or below starts Die.
            Vo.CurrentHealth -= damage;
            // Example: with health 3, a hit of 5 leaves -2, and -2 + 5 = 3 > 0, so Die runs. A
            // further hit of 5 leaves -7, and -7 + 5 = -2, so it does not.
            if (Vo.CurrentHealth <= 0 && Vo.CurrentHealth + damage > 0)
            {
                Debug.LogWarning("This is not going to be destroy, will be changed with animation.");
                Die();
            }
        }

        public void SetWeapon(ItemVo weapon)
        {
            _fireBehaviour = GetComponent<FireBehaviour>();
            _fireBehaviour.AttackCount = weapon.RaundPerAttack;
            _fireBehaviour.AttackRange = weapon.Range;
            _fireBehaviour.AttackSpeed = weapon.AttackSpeed;
            _fireBehaviour.Damage = weapon.Damage;
            _fireBehaviour.SkillType = weapon.SkillType;
            _fireBehaviour.ClipName = weapon.Asset.AudioClip.name;
            WeaponModel.sharedMesh = weapon.Asset.Model;
            // The fire effect is moved under the weapon mesh and offset slightly along local x, so
            // it follows whatever model was just assigned.
            _fireBehaviour.FireEffect.transform.SetParent(WeaponModel.gameObject.transform);
            _fireBehaviour.FireEffect.transform.localPosition=new Vector3(-0.01f,0,0);
        }

        public void Die()
        {
            StartCoroutine(Destroy());
            gameObject.layer = 0;
        }

        IEnumerator Destroy()
        {
            // Makes three passes over the direct children, hiding each one for 0.3 s of unscaled
            // time. With two children that is six waits, about 1.8 s, before the object is
            // destroyed.
            for (int i = 0; i < 3; i++)
            {
                foreach (Transform child in transform)
                {
                    child.gameObject.SetActive(false);
                    yield return new WaitForSecondsRealtime(0.3f);
                    child.gameObject.SetActive(true);
                }
            }
            Destroy(gameObject);
            StopCoroutine(Destroy());
        }

        [UsedImplicitly]
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.magenta;
            Gizmos.DrawIcon(transform.position, "enemy.png", false);
        }
    }
}
