/*
 * Sets up an NpcTrooper view and then drives it from events on the shared dispatcher. On
 * registration it builds stats, weapon, suit and head from the trooper, item and mission models
 * and switches the sensor on. After Join it also takes fire, move and grenade orders, each
 * carrying a Vector3 target. Only the GameObject that teamModel.Captain refers to fires, throws or
 * moves straight to that target. Others move to a spread point and then follow the captain, with
 * the running coroutine kept in _coroutine so the next order can cancel it.
 */
using System.Collections;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Trooper {
	public class NpcTrooperMediator : EventMediator {
		#region INJECT

		[Inject]
		public NpcTrooper view { get; set; }

		[Inject]
		public ITeamModel teamModel { get; set; }

		[Inject]
		public IGameModel gameModel { get; set; }

		[Inject]
		public ITrooperModel trooperModel { get; set; }

		[Inject]
		public IItemModel itemModel { get; set; }

		[Inject]
		public IMissionModel missionModel { get; set; }

		#endregion

		/// <summary>
		/// Unit direction on the ground plane from which a follower's offset is built; it is
		/// recomputed before each use.
		/// </summary>
		private Vector3 _tempRotation;
		/// <summary>
		/// Handle of the pending InnerMove or loop coroutine; it stays null until a move order
		/// first reaches a trooper that is not the captain.
		/// </summary>
		private Coroutine _coroutine;
		public TrooperSensor _trooperSensor;
		/// <summary>
		/// Last ordered destination, stored even for a dead trooper; InnerMove adds the spread
		/// offset to it in place.
		/// </summary>
		private Vector3 target;


		public override void OnRegister() {
			view.dispatcher.AddListener(TrooperMediatorEvent.Dead, OnDead);
			view.dispatcher.AddListener(TrooperMediatorEvent.Damage, OnDamage);
			dispatcher.AddListener(TrooperEvent.Stop, OnStop);
			dispatcher.AddListener(GamePlayEvent.ItemCollected, OnItemCollected);
			dispatcher.AddListener(GamePlayEvent.ShowHealth, OnShowHealth);
			dispatcher.AddListener(GamePlayEvent.LevelCompleted, OnLevelCompleted);
			// Every stat is read at view.Level from the same trooper record; Armor is taken from
			// the Health skill value.
			var vo = trooperModel.GetByKey(view.CharacterKey);
			view.SetAbility(new AbilityVo {
				Armor    = vo.GetSkillUpgradeLevel(Enums.SkillValueType.Health, view.Level).Value,
				Attack   = vo.GetSkillUpgradeLevel(Enums.SkillValueType.Attack, view.Level).Value,
				MetaRange = vo.GetSkillUpgradeLevel(Enums.SkillValueType.Range, view.Level).Value,
				Speed    = vo.GetSkillUpgradeLevel(Enums.SkillValueType.Speed, view.Level).Value,
				Accuracy = vo.GetSkillUpgradeLevel(Enums.SkillValueType.Accuracy, view.Level).Value,
			});
			view.SetWeapon(itemModel.GetByKey(view.WeaponKey));
			view.SetSuit(trooperModel.GetSuitData(missionModel.CurrentLevel.SuitStyle));
			view.SetHead(vo.Asset.HeadModel);

			// The sensor is switched on for every trooper handled here, whatever its captain
			// status; only OnDead turns it off again.
			_trooperSensor = GetComponentInChildren<TrooperSensor>();
			_trooperSensor.IsActive                     = true;
			_trooperSensor.GetComponent<SphereCollider>().enabled = true;
		}

		/// <summary>
		/// Until this runs the trooper ignores fire, move and grenade orders; OnRemove takes those
		/// listeners off again.
		/// </summary>
		public void Join() {
			view.Activate();
			dispatcher.AddListener(TrooperEvent.Fire, OnFire);
			dispatcher.AddListener(TrooperEvent.Move, OnMove);
			dispatcher.AddListener(TrooperEvent.ThrowGrenade, OnThrow);
		}

		private void OnStop() {
			view.Stop();
		}

		private void OnDamage() {
			dispatcher.Dispatch(TrooperEvent.Damaged, view.CharacterKey);
		}

		private void OnLevelCompleted() {
			if ( view.IsDead ) {
				return;
			}
			view.Greet();
		}

		private void OnShowHealth() {
		}

		/// <summary>
		/// Only health pickups matter; the heal is announced through the Damaged event with this
		/// trooper's CharacterKey.
		/// </summary>
		private void OnItemCollected(IEvent payload) {
			var data = (CollectData) payload.data;
			if ( data.Type != Enums.CollectibleType.Health ) {
				return;
			}
			view.Heal();
			dispatcher.Dispatch(TrooperEvent.Damaged, view.CharacterKey);
		}

		/// <summary>
		/// Killed goes out with no payload and before TeamCount is decremented, so its listeners
		/// still see the old count; when the whole team is dead, TutorialFinished is sent ahead of
		/// Failed.
		/// </summary>
		public void OnDead() {
			_trooperSensor.GetComponent<SphereCollider>().enabled = false;
			_trooperSensor.IsActive                     = false;
			dispatcher.Dispatch(TrooperEvent.Killed);
			gameModel.TeamCount--;
			if ( teamModel.IsAllDead ) {
				dispatcher.Dispatch(GamePlayEvent.TutorialFinished);
				dispatcher.Dispatch(GamePlayEvent.Failed);
			}
		}

		private void OnThrow(IEvent payload) {
			if ( view.IsDead ) {
				return;
			}
			if ( teamModel.Captain == gameObject ) {
				view.Throw((Vector3) payload.data);
			}
		}

		/// <summary>
		/// The target is recorded before the death check, and any earlier spread or follow
		/// coroutine is stopped so only the newest order steers this trooper.
		/// </summary>
		private void OnMove(IEvent payload) {
			target = (Vector3) payload.data;
			if ( view.IsDead ) {
				return;
			}
			if ( _coroutine != null ) {
				StopCoroutine(_coroutine);
			}
			if ( teamModel.Captain == gameObject ) {
				view.Move(target);
			}
			else {
				_coroutine = StartCoroutine(InnerMove());
			}
		}

		private IEnumerator InnerMove() {
			// A random 0.02 to 0.2 s wait staggers the followers so they do not all set off on the
			// same frame.
			yield return new WaitForSeconds(Random.Range(0.02f, 0.2f));
			// Siblings are spaced round a circle: 360 is integer-divided by the child count and
			// multiplied by this trooper's index, so 3 children give index 2 an angle of 240°, and
			// 7 children give index 6 51*6 = 306°. The offset is 2 to 5.5 units along that
			// direction, and a lone child goes straight to the target.
			if ( transform.parent.childCount > 1 ) {
				_tempRotation = Quaternion.AngleAxis(
				                                     360 / transform.parent.childCount * transform.GetSiblingIndex(),
				                                     Vector3.up) * Vector3.forward;
				target += _tempRotation * Random.Range(2f, 5.5f);
			}
			view.Move(target);
			// Stored in _coroutine, so a later move order stops this follow loop too.
			_coroutine = StartCoroutine(loop());
		}

		/// <summary>
		/// Polls every 1.5 s. It ends when there is no captain, and settles once the captain's
		/// velocity is exactly zero and this trooper is within 5 units. Otherwise it starts a fresh
		/// copy of itself. A captain without MoveBehaviour counts as standing still.
		/// </summary>
		private IEnumerator loop() {
			yield return new WaitForSeconds(1.5f);
			var      _velocity = 0f;
			if (teamModel.Captain == null)
				yield break;
			if ( teamModel.Captain.GetComponent<MoveBehaviour>() != null ) {
				_velocity = teamModel.Captain.GetComponent<MoveBehaviour>().GetVelocity();
			}

			var captanPos = teamModel.Captain.transform.position;
			var distance  = Vector3.Distance(transform.position, captanPos);

			if ( _velocity == 0f && distance < 5f ) {
				// Settling steps onto the same kind of ring point as InnerMove, but around the
				// captain, then after 1 s orders a move to its own current position to halt there.
				_tempRotation = Quaternion.AngleAxis(
				                                     360 / transform.parent.childCount * transform.GetSiblingIndex(),
				                                     Vector3.up) * Vector3.forward;
				view.Move(captanPos + _tempRotation * Random.Range(2f, 5.5f));
				yield return new WaitForSeconds(1f);
				view.Move(transform.position);

				// LookAt faces the captain and the reversed LookRotation then turns the trooper to
				// face directly away, e.g. a captain due north leaves it facing south.
				transform.LookAt(captanPos);
				var lookRotation = Quaternion.LookRotation(transform.forward * -1);
				transform.rotation = lookRotation;
				yield break;
			}
			_coroutine = StartCoroutine(loop());
		}

		/// <summary>
		/// Only a living captain shoots; the other troopers ignore the order.
		/// </summary>
		private void OnFire(IEvent payload) {
			if ( view.IsDead ) {
				return;
			}
			if ( teamModel.Captain == gameObject ) {
				view.Fire((Vector3) payload.data);
			}
		}

		/// <summary>
		/// Removes every listener added in OnRegister and Join, with no check that Join ever ran.
		/// </summary>
		public override void OnRemove() {
			dispatcher.RemoveListener(TrooperEvent.ThrowGrenade, OnThrow);
			dispatcher.RemoveListener(TrooperEvent.Move, OnMove);
			dispatcher.RemoveListener(TrooperEvent.Fire, OnFire);
			dispatcher.RemoveListener(TrooperEvent.Stop, OnStop);
			view.dispatcher.RemoveListener(TrooperMediatorEvent.Damage, OnDamage);
			view.dispatcher.RemoveListener(TrooperMediatorEvent.Dead, OnDead);
			dispatcher.RemoveListener(GamePlayEvent.ShowHealth, OnShowHealth);
			dispatcher.RemoveListener(GamePlayEvent.LevelCompleted, OnLevelCompleted);
			dispatcher.RemoveListener(GamePlayEvent.ItemCollected, OnItemCollected);
		}
	}
}
