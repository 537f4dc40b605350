/*
 * A non-player soldier set up in a fixed order. SetAbility caches the DamageTaker and stats, and
 * sets health to armor times 1000. SetWeapon reads those stats and sets fire damage to zero.
 * Activate then applies the real health and damage, so the trooper cannot be killed in practice
 * and deals no damage until then. Move, Stop, Fire, Throw and Heal forward to behaviour
 * components, and Move and Stop are ignored after death. Dead hands off to NpcTrooperMediator, and
 * Damaged dispatches a Damage event.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Trooper
{
    public class NpcTrooper : EventView, IMortal
    {
        public string CharacterKey = "char01";
        public string WeaponKey = "m16";
        public int Level = 3;

        /// <summary>
        /// False while no DamageTaker is cached, that is, before SetAbility or Revive.
        /// </summary>
        public bool IsDead => _damageTaker != null && _damageTaker.IsDead;

        public SkinnedMeshRenderer BodyModel;
        public MeshFilter HeadModel;
        public MeshFilter WeaponModel;

        private AbilityVo _abilityVo;
        private MoveBehaviour _moveBehaviour;
        private GrenadeThrower _grenadeThrower;
        private FireBehaviour _fireBehaviour;
        private DamageTaker _damageTaker;
        /// <summary>
        /// Weapon damage multiplied by the Attack stat, held back until Activate copies it to
        /// FireBehaviour.
        /// </summary>
        private float _actualDamage;
        /// <summary>
        /// Armor value that Activate uses as the real starting health.
        /// </summary>
        private float _actualHealth;

        protected override void Start()
        {
            base.Start();
            _grenadeThrower = GetComponent<GrenadeThrower>();
            // Enlarges the trooper to 1.2 times its normal size.
            transform.localScale = Vector3.one * 1.2f;
        }

        public void Heal(float health)
        {
            _damageTaker.Heal(health);
        }

        public void Revive()
        {
            // Fetches components only if SetWeapon has not run yet, so a revive before setup still
            // finds its behaviours.
            if (_fireBehaviour == null)
            {
                _moveBehaviour = GetComponent<MoveBehaviour>();
                _damageTaker = GetComponent<DamageTaker>();
                _grenadeThrower = GetComponent<GrenadeThrower>();
                _fireBehaviour = GetComponent<FireBehaviour>();
            }
            // Clears the death animation flag and re-enables navigation, collision and sensing
            // before restoring health.
            GetComponentInChildren<Animator>().SetBool("Die", false);
            GetComponent<NavMeshAgent>().enabled = true;
            GetComponent<NavMeshAgent>().angularSpeed = 1000;
            GetComponent<Collider>().enabled = true;
            GetComponentInChildren<TrooperSensor>().IsActive = true;
            _damageTaker.Revert();
            _fireBehaviour.Alive();
        }

        /// <summary>
        /// Heals by the Armor stat, so SetAbility must have run first.
        /// </summary>
        public void Heal()
        {
            _damageTaker.Heal(_abilityVo.Armor);
        }

        public void Throw(Vector3 target)
        {
            // The GrenadeThrower component is optional; without it the throw is skipped.
            if (_grenadeThrower != null)
            {
                _grenadeThrower.Throw(target);
            }
        }

        public void Move(Vector3 target)
        {
            // Needs _damageTaker, so SetAbility or Revive must run first.
            if (_damageTaker.IsDead)
                return;
            _moveBehaviour.Move(target);
        }

        public void Stop()
        {
            if (_damageTaker.IsDead)
                return;
            _moveBehaviour.Stop();
        }

        public void Fire(Vector3 target)
        {
            _fireBehaviour.Fire(target);
        }

        public void Dead()
        {
            // Requires an NpcTrooperMediator on the same object; without one this throws.
            gameObject.GetComponent<NpcTrooperMediator>().OnDead();
        }

        public void Damaged()
        {
            dispatcher.Dispatch(TrooperMediatorEvent.Damage);
        }

        public void SetWeapon(ItemVo weapon)
        {
            _moveBehaviour = GetComponent<MoveBehaviour>();
            // SetAbility must run first because every stat here comes from _abilityVo. Example:
            // range 20 with MetaRange 1.5 gives an attack range of 30.
            _moveBehaviour.AgentSpeed = _abilityVo.Speed;
            _fireBehaviour = GetComponent<FireBehaviour>();
            _fireBehaviour.AttackCount = weapon.RaundPerAttack;
            _fireBehaviour.AttackRange = weapon.Range * _abilityVo.MetaRange;
            _fireBehaviour.AttackSpeed = weapon.AttackSpeed;
            _fireBehaviour.SkillType = weapon.SkillType;
            _actualDamage = weapon.Damage * _abilityVo.Attack;
            // Damage stays zero until Activate; for example, weapon damage 10 with Attack 2 keeps
            // 20 in reserve.
            _fireBehaviour.Damage = 0f;
            _fireBehaviour.Accuracy = weapon.Accuracy * _abilityVo.Accuracy;
            _fireBehaviour.ClipName = weapon.Asset.AudioClip.name;
            WeaponModel.sharedMesh = weapon.Asset.Model;
            // Moves the muzzle effect onto the weapon model, offset slightly on its local x.
            _fireBehaviour.FireEffect.transform.SetParent(WeaponModel.gameObject.transform);
            _fireBehaviour.FireEffect.transform.localPosition = new Vector3(-0.01f, 0, 0);
        }

        public void SetAbility(AbilityVo abilityVo)
        {
            _damageTaker = GetComponent<DamageTaker>();
            _abilityVo = abilityVo;
            _actualHealth = _abilityVo.Armor;
            // Example: armor 100 gives 100000 starting health until Activate sets it to 100.
            _damageTaker.InitialHealth = _abilityVo.Armor * 1000;
        }

        public void Activate()
        {
            // Must follow both SetAbility and SetWeapon; it overwrites the placeholder health and
            // damage they set.
            _damageTaker.InitialHealth = _actualHealth;
            _fireBehaviour.Damage = _actualDamage;
        }

        public void Greet()
        {
            _moveBehaviour.Greet();
        }

        public void SetSuit(TrooperSuitVo trooperSuitVo)
        {
            BodyModel.sharedMesh = trooperSuitVo.Model;
            BodyModel.sharedMaterial = trooperSuitVo.Material;
        }

        public void SetHead(Mesh assetHeadModel)
        {
            HeadModel.sharedMesh = assetHeadModel;
        }
    }
}
