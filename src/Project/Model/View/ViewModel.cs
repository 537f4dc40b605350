/*
 * Shared helper for views. It turns audio, screen and top bar calls into events on the context
 * dispatcher and forwards text lookups to the localization service. It also holds a lobby camera
 * reference, which is cleared whenever a LoadLevel event is dispatched, so a new camera view must
 * set it again after each level load.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Core.Manager.Screen;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.View.Lobby;
using Assets.Scripts.Project.View.TopBar;
using Assets.Scripts.Service.Localization;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Model.View
{
	public class ViewModel : IViewModel
	{
		[Inject(ContextKeys.CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }
		
		[Inject]
		public ILocalizationService localizationService { get; set; }

		[PostConstruct]
		public void OnPostConstruct()
		{
			// Registered after injection, once the dispatcher property has been filled.
			dispatcher.AddListener(GamePlayEvent.LoadLevel, OnClearViews);
		}

		private void OnClearViews(IEvent payload)
		{
			LobbyCamera = null;
		}

		public void PlayAudio(string key)
		{
			dispatcher.Dispatch(AudioEvent.Play, key);
		}
		
		public void ChangeScreen(string name)
		{
			dispatcher.Dispatch(ScreenEvent.ChangeScreen, name);
		}

		public LobbyCameraView LobbyCamera { get; set; }

		public void ChangeTopBar(params TopBarElements[] topBarElements)
		{
			dispatcher.Dispatch(GamePlayEvent.UpdatePlayerDetail, topBarElements);
		}

		public string GetText(string key, params object[] args)
		{
			return localizationService.GetText(key, args);
		}
	}
}
