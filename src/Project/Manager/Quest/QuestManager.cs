/*
 * Holds scene-configured quest counts and objects. At Start, it dispatches a StartTimer event if a
 * time limit is set.
 */
using System.Collections;
using UnityEngine;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Mission;

namespace Assets.Scripts.Project.Manager.Quest
{
	public class QuestManager : strange.extensions.mediation.impl.EventView
	{
		public int QuestCount;
		public int TeamCount;
		public int DestroyObjectCount;
		public int MainQuestCount;
		public int EnemyBaseCount;
		public float Time;

		public QuestObjects[] QuestObjects;
		

		protected override void Start()
		{
			StartCoroutine(CheckTime());
		}

		private IEnumerator CheckTime()
		{
			// Real-time wait, so a change to Time.timeScale does not delay it. A Time of zero or
			// less sends no timer event.
			yield return new WaitForSecondsRealtime(7);

			if (Time > 0)
			{
				dispatcher.Dispatch(QuestManagerEvent.StartTimer, Time);
			}
			
		}
	}
}
