/*
 * Connects an enemy base to the game. It forwards the base's Wake, Spawn and End events as
 * game-wide events and fills its target list from the assigned troopers once the team exists.
 * Spawning starts 3 s later and stops when time runs out.
 */
using System.Collections;
using Assets.Scripts.Project.Events;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Enemy
{
	public class EnemyBaseMediator : EventMediator
	{
		[Inject]
		public EnemyBase view { get; set; }

		[Inject]
		public Model.Team.ITeamModel teamModel { get; set; }

		public override void OnRegister()
		{
			view.dispatcher.AddListener(EnemyBaseEvent.Wake, OnWake);
			view.dispatcher.AddListener(EnemyBaseEvent.End, OnEnd);
			view.dispatcher.AddListener(EnemyBaseEvent.Spawn, OnSpawn);
			dispatcher.AddListener(TrooperEvent.TeamCreated, OnTeamCreeted);
			dispatcher.AddListener(GamePlayEvent.TimeOut, OnTimeOut);
		}

		private void OnTimeOut()
		{
			view.Spawning = false;
		}

		private void OnTeamCreeted()
		{
			// Appends every assigned trooper each time TeamCreated arrives, so the list grows with
			// every repeat of the event.
			foreach (var trooper in teamModel.AssignedList)
			{
				view.Targets.Add(trooper.TrooperObject);
			}

			StartCoroutine(Spawner());
		}

		private IEnumerator Spawner()
		{
			// Realtime wait, so the 3 s delay also passes while timeScale is 0.
			yield return new UnityEngine.WaitForSecondsRealtime(3f);
			view.Spawning = true;
			view.Spawn();
		}

		private void OnSpawn()
		{
			dispatcher.Dispatch(GamePlayEvent.EnemyBorn);
		}

		private void OnEnd()
		{
			dispatcher.Dispatch(GamePlayEvent.EnemyBaseEnd);
		}

		private void OnWake()
		{
			dispatcher.Dispatch(GamePlayEvent.EnemyBaseWake);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(EnemyBaseEvent.Wake, OnWake);
			view.dispatcher.RemoveListener(EnemyBaseEvent.End, OnEnd);
			view.dispatcher.RemoveListener(EnemyBaseEvent.Spawn, OnSpawn);
			dispatcher.RemoveListener(TrooperEvent.TeamCreated, OnTeamCreeted);
			dispatcher.RemoveListener(GamePlayEvent.TimeOut, OnTimeOut);
		}
	}
}
