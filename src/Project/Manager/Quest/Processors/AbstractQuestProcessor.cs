/*
 * Base for quest processors. Init stores the quest data and the dispatcher, and every helper sends
 * UI events through that dispatcher. Subclasses override the no-op hooks for the game events they
 * care about.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Mission;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
	public abstract class AbstractQuestProcessor : IQuestProcessor
	{
		protected QuestData Data;
		protected IEventDispatcher Dispatcher;
		/// <summary>
		/// Created once in Init and reused; each ShowMessage call mutates it and dispatches the
		/// same instance.
		/// </summary>
		private QuestMessage _questMessage;

		/// <summary>
		/// Enable and disable dispatch whatever value this holds at call time, so callers set it
		/// first.
		/// </summary>
		protected string ArrivedLocationId;

		public void Init(QuestData data, IEventDispatcher dispatcher)
		{
			Data = data;
			Dispatcher = dispatcher;
			_questMessage = new QuestMessage();
			// The subclass hook runs before ArrivedLocationId is reset, so any value it assigns
			// there is overwritten with "null".
			Init();
			ArrivedLocationId = "null";

		}

		protected void ShowArrow(Transform target)
		{
			Dispatcher.Dispatch(GamePlayEvent.ShowArrow, target);
		}

		protected void HideArrow()
		{
			Dispatcher.Dispatch(GamePlayEvent.HideArrow);
		}

		protected void ShowMessage(string key, bool isCompleted, float duration = 2)
		{
			_questMessage.Message = key;
			_questMessage.IsCompleted = isCompleted;
			_questMessage.Duration = duration;
			Dispatcher.Dispatch(GamePlayEvent.ShowQuestMessage, _questMessage);
		}

		protected void EnableCinematic()
		{
			Dispatcher.Dispatch(GamePlayEvent.EnebleCinematic);
		}

		protected void DisableCinematic()
		{
			Dispatcher.Dispatch(GamePlayEvent.DisableCinematic);
		}

		protected void EnableArrivedAtLocation()
		{
			Dispatcher.Dispatch(GamePlayEvent.EnebleArrivedLocation, ArrivedLocationId);
		}

		protected void DisableArrivedAtLocation()
		{
			Dispatcher.Dispatch(GamePlayEvent.DisableArrivedLocation, ArrivedLocationId);
		}

		protected virtual void Init()
		{

		}

		public virtual void Activate()
		{
			
		}

		public virtual void OnObjectDestroyed(string id)
		{
			
		}

		public virtual void OnItemCollected(string id)
		{
		}

		public virtual void OnTrooperDead(string key)
		{
		}

		public virtual void OnEnemyDead(string id)
		{
			
		}

		public virtual void OnHostageRescued(string id)
		{
		}

		public virtual void OnArrivedAtLocation(string id)
		{
		}

		public virtual void OnTimeout()
		{
			
		}

		public virtual void OnDestroyObjectBorn(string id)
		{
		}

		public virtual void OnTimeStart(float time)
		{
			
		}

		public virtual void OnRoadClear()
		{
			
		}
	}
}
