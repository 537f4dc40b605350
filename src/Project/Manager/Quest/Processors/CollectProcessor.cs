/*
 * Completes when the item with id "Boss" is collected. Until then, it listens for the Collect and
 * DialogCollect locations, hiding the arrow at the first and starting the dialog at the second.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest.Processors
{
	public class CollectProcessor : AbstractQuestProcessor
	{

		private string[] _arrivedIds = {"Collect", "DialogCollect"};

		public override void OnItemCollected(string id)
		{
			if (id == "Boss")
			{
				ShowMessage("GainIntel", true);
				Data.Vo.IsCompleted = true;
				Dispatcher.Dispatch(QuestEvent.Completed);
				HideArrow();
				// Disables both locations even if arriving there already disabled them.
				foreach (var arrivedId in _arrivedIds)
				{
					ArrivedLocationId = arrivedId;
					DisableArrivedAtLocation();
				}
				
			}
		}

		public override void Activate()
		{
			// Immediately overwritten by the loop; completion disables each id of _arrivedIds.
			ArrivedLocationId = "Boss";
			ShowMessage("GainIntel", false);
			ShowArrow(Data.Objetcs.Target);
			foreach (var id in _arrivedIds)
			{
				ArrivedLocationId = id;
				EnableArrivedAtLocation();
			}
		}

		public override void OnArrivedAtLocation(string id)
		{
			// Reaching Collect hides the arrow but does not complete the quest; only the Boss
			// pickup completes it.
			if (id == "Collect")
			{
				HideArrow();
				ArrivedLocationId = id;
				DisableArrivedAtLocation();
			}
			if (id == "DialogCollect")
			{
				Dispatcher.Dispatch(Events.GamePlayEvent.Dialog, Data.Objetcs.Dialogs);
				ArrivedLocationId = id;
				DisableArrivedAtLocation();
			}
		}
	}
}
