/*
 * Opens the lobby from the second call on; a static counter makes the first call return at once.
 * Later calls reset and reload the inventory, team and result models. They then set the current
 * level from the player's last level and load the lobby scene into the background layer.
 */
using Assets.Scripts.Core.Manager.Scene;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Player;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
	public class StartGameCommand : EventCommand
	{
		/// <summary>
		/// The counter is static and never reset, so every instance shares it and every call after
		/// the first runs.
		/// </summary>
		private static int _callCount;

		[Inject(strange.extensions.context.api.ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public ISceneModel sceneModel { get; set; }

		[Inject]
		public IInventoryModel inventoryModel { get; set; }

		[Inject]
		public ITeamModel teamModel { get; set; }

		[Inject]
		public IResultModel resultModel { get; set; }

		[Inject]
		public IPlayerModel playerModel { get; set; }

		[Inject]
		public IMissionModel missionModel { get; set; }

		public override void Execute()
		{
			_callCount++;

			if (_callCount < 2)
			{
				return;
			}

			inventoryModel.Reset();
			inventoryModel.Load();

			teamModel.Reset();
			teamModel.Load();

			resultModel.Reset();
			resultModel.Load();

			missionModel.SetCurrentLevelById(playerModel.Player.LastLevelId);

			sceneModel.LoadScene("lobby", SceneLayer.Background);
		}
	}
}
