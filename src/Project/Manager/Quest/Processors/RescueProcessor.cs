/*
 * Opens the rescue dialog on reaching DialogRescue. Any hostage-rescued event completes the quest,
 * since the id is never checked.
 */
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
	public class RescueProcessor : AbstractQuestProcessor
	{

		public override void OnHostageRescued(string id)
		{
			ShowMessage("HostageRescue", true);
			HideArrow();
			Data.Vo.IsCompleted = true;
			Dispatcher.Dispatch(QuestEvent.Completed);
		}

		public override void Activate()
		{
			ShowMessage("HostageRescue", false);
			ShowArrow(Data.Objetcs.Target);
			ArrivedLocationId = "DialogRescue";
			EnableArrivedAtLocation();
		}

		public override void OnArrivedAtLocation(string id)
		{
			if (id == "DialogRescue")
			{
				Dispatcher.Dispatch(GamePlayEvent.Dialog, Data.Objetcs.Dialogs);
				ArrivedLocationId = id;
				DisableArrivedAtLocation();
			}
		}
	}
}
