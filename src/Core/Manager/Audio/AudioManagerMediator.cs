using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.Manager.Audio
{
    /// <summary>
    /// Plays the clip whose name comes with AudioEvent.Play.
    /// </summary>
    public class AudioManagerMediator : EventMediator
    {
        [Inject]
        public AudioManager view { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(AudioEvent.Play, OnPlay);
        }

        private void OnPlay(IEvent payload)
        {
            view.Play((string) payload.data);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(AudioEvent.Play, OnPlay);
        }
    }
}
