/*
 * Completes the defend quest when the timer runs out, and forwards timer start requests as
 * StartTimer events.
 */
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
	public class DefendProcessor : AbstractQuestProcessor
	{
		public override void Activate()
		{
			ShowMessage("DefendTheArea", false);
		}

		public override void OnTimeout()
		{
			ShowMessage("DefendTheArea", true);
			Data.Vo.IsCompleted = true;
			Dispatcher.Dispatch(QuestEvent.Completed);
		}

		public override void OnTimeStart(float time)
		{
			Dispatcher.Dispatch(GamePlayEvent.StartTimer, time);
		}
	}
}
