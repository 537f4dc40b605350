/*
 * Restarts the current level. It first settles the grenade balance, then pays the level cost, and
 * falls back to the lobby if the wallet cannot cover it. It then rebuilds the team, starts the
 * level on the server, runs time at normal speed, loads the level environment and sends a TryAgain
 * tracking event.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.Wallet;
using Assets.Scripts.Service.Tracking;
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Controller.Game
{
	public class TryAgainCommand : EventCommand
	{
		[Inject]
		public ITeamModel teamModel { get; set; }

		[Inject]
		public IMissionModel missionModel { get; set; }

		[Inject]
		public IWalletModel walletModel { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		public override void Execute()
		{
			dispatcher.Dispatch(GamePlayEvent.CalculateGrenade);

			if (!walletModel.Withdraw(missionModel.CurrentLevel.Cost))
			{
				UnityEngine.Debug.LogWarning("You don't have enough coin to start with these selections.");
				dispatcher.Dispatch(SystemEvent.OpenLobby);
				return;
			}

			// The assigned troopers' keys are copied before ClearLevel so the same troopers can be
			// assigned again afterwards. ClearLevelCommand disbands the team, so the assigned list
			// cannot be read after that point.
			var list = new List<string>();

			foreach (var vo in teamModel.AssignedList)
			{
				list.Add(vo.PlayerTrooper.TrooperKey);
			}

			dispatcher.Dispatch(GamePlayEvent.ClearLevel);

			foreach (var key in list)
			{
				teamModel.Assign(key);
			}

			dispatcher.Dispatch(ServerEvent.StartLevel);
			dispatcher.Dispatch(GamePlayEvent.SetTimescale, 1);
			dispatcher.Dispatch(GamePlayEvent.LoadLevel, missionModel.CurrentLevel.Environment);
			trackingService.Event("Level", "TryAgain", missionModel.CurrentLevel.Id.ToString());
		}
	}
}
