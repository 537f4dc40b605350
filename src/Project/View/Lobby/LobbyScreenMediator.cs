/*
 * Connects the lobby screen's buttons to game-wide events. On register it sets the top bar to
 * profile, bullet, coin and settings, subscribes to the view's start, sound and quit events,
 * disables trooper rotation and starts the music. Each view event is relayed: start changes to the
 * level screen, quit dispatches the system quit, and sound requests are forwarded to audio.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.View.Trooper;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Purchase;
using Assets.Scripts.Service.Tracking;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;

namespace Assets.Scripts.Project.View.Lobby
{
	public class LobbyScreenMediator : EventMediator
	{
		[Inject]
		public LobbyScreenView view { get; set; }

		[Inject]
		public ITeamModel teamModel { get; set; }

		[Inject]
		public IInventoryModel inventoryModel { get; set; }

		[Inject]
		public ITrackingService trackingService { get; set; }

		[Inject]
		public IPurchaseService purchaseService { get; set; }


		public override void OnRegister()
		{
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, new TopBarElements[]
			{
				TopBarElements.Profile,
				TopBarElements.Bullet,
				TopBarElements.Coin,
				TopBarElements.Settings
			});

			view.dispatcher.AddListener(LoobyScreenEvent.GameStart, OnGameStart);
			view.dispatcher.AddListener(LoobyScreenEvent.EffectSound, OnEffectSound);
			view.dispatcher.AddListener(LoobyScreenEvent.Quit, OnQuit);

			dispatcher.Dispatch(TrooperRotateEvent.DisableTrooper);

			dispatcher.Dispatch(GamePlayEvent.PlaySong);
		}

		private void OnEffectSound(IEvent payload)
		{
			// The payload must be a string sound key, such as the "button" the view sends; other
			// data throws on the cast.
			string sound = (string) payload.data;

			dispatcher.Dispatch(AudioEvent.Play, sound);
		}

		private void OnQuit(IEvent payload)
		{
			dispatcher.Dispatch(SystemEvent.Quit);
		}

		private void OnGameStart(IEvent payload)
		{
			dispatcher.Dispatch(ScreenEvent.ChangeScreen, "LevelScreen");
		}

		public override void OnRemove()
		{
			// Unsubscribes from the view's own dispatcher, which is separate from the global one
			// used for outgoing events.
			view.dispatcher.RemoveListener(LoobyScreenEvent.GameStart, OnGameStart);
			view.dispatcher.RemoveListener(LoobyScreenEvent.EffectSound, OnEffectSound);
			view.dispatcher.RemoveListener(LoobyScreenEvent.Quit, OnQuit);
		}
	}
}
