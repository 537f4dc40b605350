/*
 * Holds one trooper's components and applies stats to them. The setters fetch MoveBehaviour,
 * DamageTaker and FireBehaviour from the same GameObject; Start and Revive also fetch
 * GrenadeThrower. The command methods then hand move, stop, fire, throw, heal and greet to those
 * components. SetAbility must run before SetWeapon, Locate, Heal() and SetVo, because they read
 * the stored AbilityVo or the DamageTaker it caches. Health changes are copied into
 * Vo.NormalizedHealth, and damage is reported on the view dispatcher as
 * TrooperMediatorEvent.Damage.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Trooper {
	public class Trooper : EventView, IMortal {
		public AssignedTrooperVo Vo;
		public SkinnedMeshRenderer BodyModel;
		public MeshFilter HeadModel;
		public MeshFilter WeaponModel;
		public GameObject MapIcon;
		public GameObject CaptainIcon;

		private AbilityVo _abilityVo;
		private MoveBehaviour _moveBehaviour;
		private GrenadeThrower _grenadeThrower;
		private FireBehaviour _fireBehaviour;
		private DamageTaker _damageTaker;

		protected override void Start() {
			base.Start();
			_grenadeThrower = GetComponent<GrenadeThrower>();
		}

		/// <summary>
		/// Reads false until SetAbility or Revive has cached a DamageTaker.
		/// </summary>
		public bool IsDead => _damageTaker != null && _damageTaker.IsDead;

		public void Heal(float health) {
			_damageTaker.Heal(health);
		}

		public void MapIconActive(bool isActive) {
			MapIcon.SetActive(isActive);
		}

		/// <summary>
		/// All four components are fetched only while FireBehaviour is still uncached, so a trooper
		/// that never went through SetWeapon picks them up here.
		/// </summary>
		public void Revive() {
			if ( _fireBehaviour == null ) {
				_moveBehaviour   = GetComponent<MoveBehaviour>();
				_damageTaker     = GetComponent<DamageTaker>();
				_grenadeThrower  = GetComponent<GrenadeThrower>();
				_fireBehaviour   = GetComponent<FireBehaviour>();
			}

			GetComponentInChildren<Animator>().SetBool("Die",false);
			GetComponent<NavMeshAgent>().enabled = true;
			GetComponent<NavMeshAgent>().angularSpeed = 1000;
			GetComponent<Collider>().enabled        = true;
			GetComponentInChildren<TrooperSensor>().IsActive = true;
			_damageTaker.Revert();
			_fireBehaviour.Alive();
			Vo.NormalizedHealth = _damageTaker.GetNormalizedHealth();
		}

		/// <summary>
		/// Heals by the Armor stat, the same amount SetAbility uses as initial health.
		/// </summary>
		public void Heal() {
			_damageTaker.Heal(_abilityVo.Armor);
			Vo.NormalizedHealth = _damageTaker.GetNormalizedHealth();
		}

		public void Throw(Vector3 target) {
			if ( _grenadeThrower != null ) {
				_grenadeThrower.Throw(target);
			}
		}

		public void Move(Vector3 target) {
			if ( _damageTaker.IsDead ) {
				return;
			}
			_moveBehaviour.Move(target);
		}

		public void Stop() {
			if ( _damageTaker.IsDead ) {
				return;
			}
			_moveBehaviour.Stop();
		}

		/// <summary>
		/// Unlike Move and Stop this has no death check; TrooperMediator checks IsDead before
		/// calling it.
		/// </summary>
		public void Fire(Vector3 target) {
			_fireBehaviour.Fire(target);
		}

		/// <summary>
		/// Calls the TrooperMediator on this GameObject directly rather than going through a
		/// dispatcher.
		/// </summary>
		public void Dead() {
			 gameObject.GetComponent<TrooperMediator>().OnDead();
		}

		/// <summary>
		/// Health is stored before Damage is dispatched, so anything reached through
		/// TrooperMediator.OnDamage reads the new value.
		/// </summary>
		public void Damaged() {
			Vo.NormalizedHealth = _damageTaker.GetNormalizedHealth();
			dispatcher.Dispatch(TrooperMediatorEvent.Damage);
		}

		/// <summary>
		/// The parent set here fixes the child count and sibling index that the mediators use to
		/// spread followers round a target; agent speed comes from the Speed stat.
		/// </summary>
		public void Locate(Transform parent, Vector3 position) {
			_moveBehaviour = GetComponent<MoveBehaviour>();
			transform.SetParent(parent);
			transform.position        = position;

			GetComponent<NavMeshAgent>().enabled = true;
			_moveBehaviour.AgentSpeed = _abilityVo.Speed;
		}

		/// <summary>
		/// Weapon values are multiplied by the ability stats, e.g. weapon Damage 10 with Attack 1.5
		/// gives 15; range is scaled by MetaRange and accuracy by Accuracy.
		/// </summary>
		public void SetWeapon(InventoryVo weapon) {
			_fireBehaviour             = GetComponent<FireBehaviour>();
			_fireBehaviour.AttackCount = weapon.Item.RaundPerAttack;
			_fireBehaviour.AttackRange = weapon.Item.Range * _abilityVo.MetaRange;
			_fireBehaviour.AttackSpeed = weapon.Item.AttackSpeed;
			_fireBehaviour.SkillType = weapon.Item.SkillType;
			_fireBehaviour.Damage      = weapon.Item.Damage * _abilityVo.Attack;
			_fireBehaviour.Accuracy    = weapon.Item.Accuracy * _abilityVo.Accuracy;
			_fireBehaviour.ClipName    = weapon.Item.Asset.AudioClip.name;
			WeaponModel.sharedMesh     = weapon.Item.Asset.Model;
			// The muzzle effect is moved under the weapon mesh at a small fixed local offset so it
			// follows the weapon.
			_fireBehaviour.FireEffect.transform.SetParent(WeaponModel.gameObject.transform);
			_fireBehaviour.FireEffect.transform.localPosition = new Vector3(-0.01f, 0f, 0f);
		}

		public void SetAbility(AbilityVo abilityVo) {
			_damageTaker = GetComponent<DamageTaker>();
			_abilityVo               = abilityVo;
			_damageTaker.InitialHealth = _abilityVo.Armor;
		}

		public void ShowHealth() {
			Vo.NormalizedHealth = _damageTaker.GetNormalizedHealth();
		}

		public void Greet() {
			_moveBehaviour.Greet();
		}

		public void SetSuit(TrooperSuitVo trooperSuitVo) {
			BodyModel.sharedMesh   = trooperSuitVo.Model;
			BodyModel.sharedMaterial = trooperSuitVo.Material;
		}

		public void SetHead(Mesh assetHeadModel) {
			HeadModel.sharedMesh = assetHeadModel;
		}

		/// <summary>
		/// Needs SetAbility or Revive to have run first, since health is read from the cached
		/// DamageTaker.
		/// </summary>
		public void SetVo(AssignedTrooperVo vo) {
			Vo = vo;
			Vo.NormalizedHealth = _damageTaker.GetNormalizedHealth();
		}
	}
}
