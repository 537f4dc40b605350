/*
 * Builds the lobby's trooper figures from the team model and shows or hides them as play moves
 * between the lobby and team selection. On register it initialises the view, then instantiates the
 * view's template once per team trooper, gives each its data and hands it to view.SetSlot; a later
 * NewTrooperAdded event adds one more for teamModel.Selected.
 */
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Lobby
{
	public class LobbyMediator : EventMediator
	{
		[Inject]
		public Lobby view { get; set; }

		[Inject]
		public ITeamModel teamModel { get; set; }

		public override void OnRegister()
		{
			dispatcher.AddListener(TrooperEvent.NewTrooperAdded, OnNewTrooperAdded);
			dispatcher.AddListener(GamePlayEvent.GoSelectTeamScreen, OnGoSelectTeamScreen);
			dispatcher.AddListener(GamePlayEvent.GoBackLobbyScreen, OnGoBackLobbyScreen);
			
			view.Init();

			foreach (PlayerTrooperVo trooper in teamModel.List)
			{
				CreateTrooper(trooper);
			}
		}

		private void OnGoBackLobbyScreen(IEvent payload)
		{
			view.ShowTroopers();       
		}

		private void OnGoSelectTeamScreen()
		{
			view.HideTroopers();        
		}

		private void CreateTrooper(PlayerTrooperVo vo)
		{
			var instance = Object.Instantiate(view.TrooperTemplate);

			instance.GetComponent<LobbyTrooperView>().Vo = vo;
			view.SetSlot(instance);
		}

		private void OnNewTrooperAdded(IEvent payload)
		{
			CreateTrooper(teamModel.Selected);
		}

		public override void OnRemove()
		{
			// Removes the same three listeners added in OnRegister, so no handler runs after the
			// mediator is gone.
			dispatcher.RemoveListener(GamePlayEvent.GoBackLobbyScreen, OnGoBackLobbyScreen);
			dispatcher.RemoveListener(GamePlayEvent.GoSelectTeamScreen, OnGoSelectTeamScreen);
			dispatcher.RemoveListener(TrooperEvent.NewTrooperAdded, OnNewTrooperAdded);
		}
	}
}
