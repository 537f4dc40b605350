using Assets.Scripts.Project.Events;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.Manager.Audio
{
    /// <summary>
    /// Plays the clip whose name comes with AudioEvent.Play, the theme song when the lobby asks for
    /// it and the gameplay song when a level starts.
    /// </summary>
    public class AudioManagerMediator : EventMediator
    {
        [Inject]
        public AudioManager view { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(AudioEvent.Play, OnPlay);
            dispatcher.AddListener(GamePlayEvent.PlaySong, OnPlaySong);
            dispatcher.AddListener(AudioEvent.StartGameplay, OnStartGameplay);
        }

        private void OnPlay(IEvent payload)
        {
            view.Play((string) payload.data);
        }

        private void OnPlaySong()
        {
            view.PlayMusic(view.ThemeSong);
        }

        private void OnStartGameplay()
        {
            view.PlayMusic(view.GameplaySong);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(AudioEvent.Play, OnPlay);
            dispatcher.RemoveListener(GamePlayEvent.PlaySong, OnPlaySong);
            dispatcher.RemoveListener(AudioEvent.StartGameplay, OnStartGameplay);
        }
    }
}
