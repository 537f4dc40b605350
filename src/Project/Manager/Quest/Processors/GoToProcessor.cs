/*
 * Reveals the extraction point, points the arrow at it, and completes the quest on arrival there.
 */
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
	public class GoToProcessor : AbstractQuestProcessor
	{
		public override void Activate()
		{
			Dispatcher.Dispatch(GamePlayEvent.ShowExtractionPoint);
			ArrivedLocationId = "ExtractionPoint";
			ShowMessage("GotoExtractionPoint", false);
			ShowArrow(Data.Objetcs.Target);
			EnableArrivedAtLocation();
		}

		public override void OnArrivedAtLocation(string id)
		{
			if (id == "ExtractionPoint")
			{
				ShowMessage("GotoExtractionPoint", true);
				HideArrow();
				Data.Vo.IsCompleted = true;
				Dispatcher.Dispatch(QuestEvent.Completed);
				DisableArrivedAtLocation();
			}
		}
	}
}
