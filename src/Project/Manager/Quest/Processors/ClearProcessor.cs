/*
 * Sends the player to a dialog spot, starts the road-clearing dialog there, and completes the
 * quest when the road is reported clear.
 */
namespace Assets.Scripts.Project.Manager.Quest.Processors
{
	public class ClearProcessor : AbstractQuestProcessor
	{
		public override void Activate()
		{
			ArrivedLocationId = "DialogClear";
			ShowArrow(Data.Objetcs.Target);
			EnableArrivedAtLocation();
		}

		public override void OnArrivedAtLocation(string id)
		{
			if (id == "DialogClear")
			{
				ArrivedLocationId = id;
				ShowMessage("ClearTheRoad", false);
				ArrivedLocationId = id;
				DisableArrivedAtLocation();
				Dispatcher.Dispatch(Events.GamePlayEvent.ShowIntroHand);
				Dispatcher.Dispatch(Events.GamePlayEvent.Dialog, Data.Objetcs.Dialogs);
			}
		}

		public override void OnRoadClear()
		{
			HideArrow();
			ShowMessage("ClearTheRoad", true);
			Data.Vo.IsCompleted = true;
			Dispatcher.Dispatch(QuestEvent.Completed);
			// ArrivedLocationId still holds "DialogClear" here, so this disables that same
			// location again.
			DisableArrivedAtLocation();
		}
	}
}
