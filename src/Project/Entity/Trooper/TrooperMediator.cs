/*
 * Drives a Trooper view from the shared dispatcher (fire, move, stop, grenade, pickup, health
 * display, level end) and from its view's dispatcher (damage, death). Captain status, meaning
 * whether teamModel.Captain is this GameObject, decides most behaviour. Only the captain fires,
 * throws, moves straight to an ordered point and shows the captain and map icons. The others
 * spread round the target and then follow the captain. Each Killed event re-runs
 * UpdateTrooperSensor, so icons and sensors track whoever is captain after a death.
 */
using System.Collections;
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Entity.Trooper {
	public class TrooperMediator : EventMediator {
		#region INJECT

		[Inject]
		public Trooper view { get; set; }

		[Inject]
		public ITeamModel teamModel { get; set; }

		[Inject]
		public IGameModel gameModel { get; set; }

		#endregion

		/// <summary>
		/// Ring direction set in InnerMove; loop here does not recompute it.
		/// </summary>
		private Vector3 _tempRotation;
		/// <summary>
		/// Pending InnerMove or loop coroutine, stopped at the start of each move order.
		/// </summary>
		private Coroutine _coroutine;
		public TrooperSensor _trooperSensor;
		private Vector3 target;

		/// <summary>
		/// Unlike the NpcTrooper mediator, all orders are subscribed at once, and the sensor state
		/// comes from captain status instead of being forced on.
		/// </summary>
		public override void OnRegister() {
			view.dispatcher.AddListener(TrooperMediatorEvent.Dead, OnDead);
			view.dispatcher.AddListener(TrooperMediatorEvent.Damage, OnDamage);
			dispatcher.AddListener(TrooperEvent.Fire, OnFire);
			dispatcher.AddListener(TrooperEvent.Move, OnMove);
			dispatcher.AddListener(TrooperEvent.Killed, UpdateTrooperSensor);
			dispatcher.AddListener(TrooperEvent.Stop, OnStop);
			dispatcher.AddListener(TrooperEvent.ThrowGrenade, OnThrow);
			dispatcher.AddListener(GamePlayEvent.ItemCollected, OnItemCollected);
			dispatcher.AddListener(GamePlayEvent.ShowHealth, OnShowHealth);
			dispatcher.AddListener(GamePlayEvent.LevelCompleted, OnLevelCompleted);
			_trooperSensor = GetComponentInChildren<TrooperSensor>();
			UpdateTrooperSensor();
		}

		private void OnStop() {
			view.Stop();
		}

		/// <summary>
		/// Plays the damage sound, then announces the hit with the trooper key from the view's
		/// assigned Vo.
		/// </summary>
		private void OnDamage() {
			dispatcher.Dispatch(AudioEvent.Play, "damage");
			dispatcher.Dispatch(TrooperEvent.Damaged, view.Vo.PlayerTrooper.TrooperKey);
		}

		private void OnLevelCompleted() {
			if ( view.IsDead ) {
				return;
			}
			view.Greet();
		}

		private void OnShowHealth() {
			view.ShowHealth();
		}

		/// <summary>
		/// Only health pickups count; the heal is reported through Damaged so its listeners receive
		/// the new health.
		/// </summary>
		private void OnItemCollected(IEvent payload) {
			var data = (CollectData) payload.data;
			if ( data.Type != Enums.CollectibleType.Health ) {
				return;
			}
			view.Heal();
			dispatcher.Dispatch(TrooperEvent.Damaged, view.Vo.PlayerTrooper.TrooperKey);
		}

		/// <summary>
		/// Only the leader shows the leader and map icons and has its sensor disabled. Living
		/// followers keep the sensor active; a dead one keeps it off.
		/// </summary>
		public void UpdateTrooperSensor() {
			if ( teamModel.Captain != gameObject ) {
				GetComponentInChildren<CaptainIconView>().Hide();
				_trooperSensor.IsActive                     = !view.IsDead;
				_trooperSensor.GetComponent<SphereCollider>().enabled = !view.IsDead;
			}
			else {
				GetComponentInChildren<CaptainIconView>().Show();
				_trooperSensor.GetComponent<SphereCollider>().enabled = false;
				_trooperSensor.IsActive                     = false;
			}
			view.MapIconActive(teamModel.Captain == gameObject);
		}

		/// <summary>
		/// TeamCount drops before Killed goes out, and Killed reaches each mediator's
		/// UpdateTrooperSensor while Vo.IsDead is still false. The all-dead check runs last and
		/// sends TutorialFinished before Failed.
		/// </summary>
		public void OnDead() {
			_trooperSensor.GetComponent<SphereCollider>().enabled = false;
			_trooperSensor.IsActive                     = false;
			gameModel.TeamCount--;
			dispatcher.Dispatch(TrooperEvent.Killed,view.Vo.PlayerTrooper.TrooperKey);
			view.Vo.IsDead = true;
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
		/// The target is kept even for a dead trooper, and any pending spread or follow coroutine
		/// is cancelled before the new order is handled.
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

		/// <summary>
		/// Same spread as the NPC version, with a shorter 0 to 0.14 s delay. The follow loop
		/// started at the end is tracked in _coroutine, so a later move order stops it.
		/// </summary>
		private IEnumerator InnerMove() {
			yield return new WaitForSeconds( Random.Range(0,0.14f));
			if (transform.parent.childCount>1) { 
				_tempRotation= Quaternion.AngleAxis(360 / transform.parent.childCount * transform.GetSiblingIndex(), Vector3.up) * Vector3.forward;
				target += _tempRotation * Random.Range(2f, 5.5f);
			}
			view.Move(target);
			_coroutine = StartCoroutine(loop());
		}

		/// <summary>
		/// Checks every 1.5 s and stops once the captain's speed is below 0.01 and this trooper is
		/// within 5 units; otherwise it starts a fresh copy. With no captain it ends, and a captain
		/// without MoveBehaviour counts as standing still.
		/// </summary>
		private IEnumerator loop() {
			yield return new WaitForSeconds(1.5f);
			var _velocity = 0f;
			if (teamModel.Captain == null)
				yield break;
			if ( teamModel.Captain.GetComponent<MoveBehaviour>() != null ) {
				_velocity = teamModel.Captain.GetComponent<MoveBehaviour>().GetVelocity();
			}

			var captanPos = teamModel.Captain.transform.position;
			var distance  = Vector3.Distance(transform.position, captanPos);

			if ( Mathf.Abs(_velocity) < 0.01f && distance < 5f ) {
				// Unlike the NpcTrooper version it does not step to a ring point first; it only
				// turns to face away from the captain, e.g. a captain to its east leaves it facing
				// west.
				transform.LookAt(captanPos);
				var lookRotation = Quaternion.LookRotation(transform.forward * -1);
				transform.rotation = lookRotation;
				yield break;
			}
			_coroutine = StartCoroutine(loop());
		}

		/// <summary>
		/// Fire orders are carried out only by a living captain.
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
		/// Mirrors OnRegister, including the Killed listener that keeps UpdateTrooperSensor in
		/// step.
		/// </summary>
		public override void OnRemove() {
			dispatcher.RemoveListener(TrooperEvent.ThrowGrenade, OnThrow);
			dispatcher.RemoveListener(TrooperEvent.Move, OnMove);
			dispatcher.RemoveListener(TrooperEvent.Fire, OnFire);
			dispatcher.RemoveListener(TrooperEvent.Killed, UpdateTrooperSensor);
			dispatcher.RemoveListener(TrooperEvent.Stop, OnStop);
			view.dispatcher.RemoveListener(TrooperMediatorEvent.Damage, OnDamage);
			view.dispatcher.RemoveListener(TrooperMediatorEvent.Dead, OnDead);
			dispatcher.RemoveListener(GamePlayEvent.ShowHealth, OnShowHealth);
			dispatcher.RemoveListener(GamePlayEvent.LevelCompleted, OnLevelCompleted);
			dispatcher.RemoveListener(GamePlayEvent.ItemCollected, OnItemCollected);
		}
	}
}
