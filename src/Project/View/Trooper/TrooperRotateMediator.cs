/*
 * Connects TrooperRotate to three dispatcher events. ShowTrooper activates the trooper model and
 * hands it the team's selected trooper, DisableTrooper hides it and reactivates the player details
 * panel's children, and ResetTrooperRotation restores the view's stored rotation. The model is
 * hidden on register, so it appears only after ShowTrooper.
 */
using strange.extensions.mediation.impl;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.Team;

namespace Assets.Scripts.Project.View.Trooper
{
	public class TrooperRotateMediator : EventMediator
	{
		[Inject]
		public TrooperRotate view{get;set;}

		[Inject]
		public ITeamModel teamModel { get; set; }

		public TrooperRotateMediator()
		{
		}

		public override void OnRegister()
		{
			dispatcher.AddListener(TrooperRotateEvent.ShowTrooper, OnShowTrooper);
			dispatcher.AddListener(TrooperRotateEvent.DisableTrooper, OnDisableTrooper);
			dispatcher.AddListener(TrooperRotateEvent.ResetTrooperRotation, OnResetTrooperRotation);
			view.Trooper.gameObject.SetActive (false);
		}

		void OnResetTrooperRotation(){
			view.TrooperRotationReset();
		}

		void OnDisableTrooper(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload){
			view.Trooper.gameObject.SetActive (false);


			// Enumerating a Transform yields only its direct children, and each one is switched
			// back on.
			foreach (var child in view.PlayerDetailsPanel.transform) {
				((UnityEngine.Transform)child).gameObject.SetActive (true);
			}
		}

		void OnShowTrooper(){
			view.Trooper.gameObject.SetActive (true);

			// The Vo is reassigned on each ShowTrooper, so the model follows selection changes
			// made by the trooper screen.
			view.Trooper.GetComponent<TeamTrooperView> ().Vo = teamModel.Selected;
		}

		public override void OnRemove()
		{
			dispatcher.RemoveListener(TrooperRotateEvent.ShowTrooper, OnShowTrooper);
			dispatcher.RemoveListener(TrooperRotateEvent.DisableTrooper, OnDisableTrooper);
			dispatcher.RemoveListener(TrooperRotateEvent.ResetTrooperRotation, OnResetTrooperRotation);
		}
	}
}
