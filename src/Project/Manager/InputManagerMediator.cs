/*
 * Relays player input from the input view to the game's event bus, and gates it with one _active
 * flag. Fire and Move from the view are re-dispatched as trooper events, and ShowHealts becomes a
 * ShowHealth request. Pause and DeactivateInput clear the flag and detach the view's camera.
 * Resume and ActivateInput set it and attach the level camera from the game model. Failed and
 * LevelCompleted clear the flag but leave the camera alone. OnRemove must remove every handler
 * that OnRegister adds, with the same event and method pairing.
 */
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Utils;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using UnityEngine;
using UnityEngine.AI;

namespace Assets.Scripts.Project.Manager
{
	public class InputManagerMediator : strange.extensions.mediation.impl.EventMediator
	{
		/// <summary>
		/// Toggle state for OnHack; each Hack event flips it.
		/// </summary>
		private bool _isHack;
		/// <summary>
		/// Starts true, so fire and move work before any resume or activate event has arrived.
		/// </summary>
		private bool _active = true;

		[Inject]
		public IInputManager view { get; set; }

		[Inject]
		public IGameModel gameModel { get; set; }

		[Inject]
		public ITeamModel teaModel { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(InputManagerEvent.Fire, OnFire);
			view.dispatcher.AddListener(InputManagerEvent.Move, OnMove);
			view.dispatcher.AddListener(InputManagerEvent.Grenade, OnGrenade);
			view.dispatcher.AddListener(InputManagerEvent.ShowHealts, OnShowHealts);
			view.dispatcher.AddListener(InputManagerEvent.Hack, OnHack);
			dispatcher.AddListener(SystemEvent.LevelCameraReady, OnCameraReady);
			dispatcher.AddListener(GamePlayEvent.Pause, OnPause);
			dispatcher.AddListener(GamePlayEvent.Resume, OnResume);
			dispatcher.AddListener(GamePlayEvent.DeactivateInput, OnPause);
			dispatcher.AddListener(GamePlayEvent.ActivateInput, OnResume);

			dispatcher.AddListener(GamePlayEvent.Failed, OnDeactivate);
			dispatcher.AddListener(GamePlayEvent.LevelCompleted, OnDeactivate);

			dispatcher.AddListener(GamePlayEvent.ShowTrooperCircle, OnShowTrooperCircle);

		}

		/// <summary>
		/// Example: the first Hack event sets _isHack true, so the hostage and assigned troopers
		/// get speed 30 and GodMod; the next event sets speed back to 8. GodMod is only ever
		/// assigned true here, so toggling off restores speed only.
		/// </summary>
		private void OnHack()
		{
			_isHack = !_isHack;
			// Looks the hostage up by object name; if none is found, only the troopers change. A
			// found object is expected to carry both a NavMeshAgent and a DamageTaker.
			var host = GameObject.Find("Hostage");
			if (host != null)
			{
				var agent = host.GetComponent<NavMeshAgent>();
				host.GetComponent<DamageTaker>().GodMod = true;
				agent.speed = _isHack ? 30 : 8f;
			}

			if (_isHack)
			{
				foreach (var assignedTrooperVo in teaModel.AssignedList)
				{
					assignedTrooperVo.TrooperObject.GetComponent<NavMeshAgent>().speed = 30;
					assignedTrooperVo.TrooperObject.GetComponent<DamageTaker>().GodMod = true;
				}
			}
			else
			{
				foreach (var assignedTrooperVo in teaModel.AssignedList)
				{
					assignedTrooperVo.TrooperObject.GetComponent<NavMeshAgent>().speed = 8;
				}
			}
		}

		/// <summary>
		/// The event data must be a GameObject, or the cast throws.
		/// </summary>
		private void OnShowTrooperCircle(IEvent payload)
		{
			view.ShowTrooperCircle((GameObject) payload.data);
		}

		private void OnShowHealts()
		{
			dispatcher.Dispatch(GamePlayEvent.ShowHealth);
		}

		/// <summary>
		/// Unlike OnPause, this keeps the view's camera; a later Resume or ActivateInput event sets
		/// _active again.
		/// </summary>
		private void OnDeactivate()
		{
			_active = false;
		}

		private void OnGrenade(IEvent payload)
		{
			if (!_active)
			{
				return;
			}
		}

		private void OnResume(IEvent payload)
		{
			_active = true;
			view.Camera = gameModel.LevelCamera;
		}

		private void OnPause(IEvent payload)
		{
			_active = false;
			view.Camera = null;
		}

		private void OnMove(IEvent payload)
		{
			if (!_active)
			{
				return;
			}
			dispatcher.Dispatch(TrooperEvent.Move, payload.data);
		}

		private void OnFire(IEvent payload)
		{
			if (!_active)
			{
				return;
			}

			dispatcher.Dispatch(TrooperEvent.Fire, payload.data);
		}

		/// <summary>
		/// If the camera becomes ready while input is inactive, the view gets no camera until a
		/// resume or activate event attaches it.
		/// </summary>
		private void OnCameraReady(IEvent payload)
		{
			if (!_active)
			{
				return;
			}
			view.Camera = gameModel.LevelCamera;
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(InputManagerEvent.Fire, OnFire);
			view.dispatcher.RemoveListener(InputManagerEvent.Move, OnMove);
			view.dispatcher.RemoveListener(InputManagerEvent.ShowHealts, OnShowHealts);
			view.dispatcher.RemoveListener(InputManagerEvent.Grenade, OnGrenade);
			view.dispatcher.RemoveListener(InputManagerEvent.Hack, OnHack);
			dispatcher.RemoveListener(SystemEvent.LevelCameraReady, OnCameraReady);
			dispatcher.RemoveListener(GamePlayEvent.Pause, OnPause);
			dispatcher.RemoveListener(GamePlayEvent.Resume, OnResume);
			dispatcher.RemoveListener(GamePlayEvent.DeactivateInput, OnPause);
			dispatcher.RemoveListener(GamePlayEvent.ActivateInput, OnResume);

			dispatcher.RemoveListener(GamePlayEvent.Failed, OnDeactivate);
			dispatcher.RemoveListener(GamePlayEvent.LevelCompleted, OnDeactivate);

			dispatcher.RemoveListener(GamePlayEvent.ShowTrooperCircle, OnShowTrooperCircle);

		}
	}
}
