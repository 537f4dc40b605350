namespace Assets.Scripts.Project.Manager.Quest.Processors
{
	public class DestroyProcessor : AbstractQuestProcessor
	{
		private int _fuelTankCount;
		private int _mastCount;
		
		public override void Activate()
		{

			ShowMessage(Data.Objetcs.MetaKey, false);
			ShowArrow(Data.Objetcs.Target);
			// The counters are reset here, so objects reported as born before Activate are
			// forgotten.
			_fuelTankCount = 0;
			_mastCount = 0;
			Dispatcher.Dispatch(Events.GamePlayEvent.EnebleDestroyObjects);
			ArrivedLocationId = "DialogDestroy";
			EnableArrivedAtLocation();
		}

		public override void OnArrivedAtLocation(string id)
		{
			if (id == "DialogDestroy")
			{
				ShowMessage("DestroyFuelTanks", false);
				Dispatcher.Dispatch(Events.GamePlayEvent.Dialog, Data.Objetcs.Dialogs);
				DisableArrivedAtLocation();
			}
		}

		public override void OnObjectDestroyed(string id)
		{
			if (id == "FuelTank")
			{
				// Counts down from the born reports. Any other id still runs the zero check below.
				_fuelTankCount--;
			}
			else if (id == "Mast")
			{
				_mastCount--;
			}

			// This can also complete with both counts at zero if the destroy events come before
			// any born events; once completed, later events do not complete it again.
			if (!Data.Vo.IsCompleted && _fuelTankCount == 0 && _mastCount == 0)
			{
				ShowMessage("DestroyFuelTanks", true);
				HideArrow();
				Data.Vo.IsCompleted = true;
				Dispatcher.Dispatch(QuestEvent.Completed);
			}
		}

		public override void OnDestroyObjectBorn(string id)
		{
			if (id == "FuelTank")
			{
				_fuelTankCount++;
			}
			else if (id == "Mast")
			{
				_mastCount++;
			}
		}
	}
}
