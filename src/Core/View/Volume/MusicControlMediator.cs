using Assets.Scripts.Core.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View.Volume
{
    /// <summary>
    /// Shows the music level of the settings and keeps the settings and the mixer's music volume
    /// in step with the control.
    /// </summary>
    public class MusicControlMediator : EventMediator
    {
        /// <summary>
        /// The mixer parameter exposed for the music group.
        /// </summary>
        private const string MixerParameter = "MusicVolume";

        [Inject]
        public IVolumeControlView view { get; set; }

        [Inject]
        public IBasePlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(VolumeControlEvent.Update, OnUpdate);
            view.Level = playerModel.Settings.Music;
            SetMixer();
        }

        private void OnUpdate(IEvent payload)
        {
            playerModel.Settings.Music = view.Level;
            SetMixer();
        }

        private void SetMixer()
        {
            view.Mixer.SetFloat(MixerParameter, view.LinearToDecibel(playerModel.Settings.Music));
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(VolumeControlEvent.Update, OnUpdate);
        }
    }
}
