using Assets.Scripts.Core.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View.Volume
{
    /// <summary>
    /// Shows the effects level of the settings and keeps the settings and the mixer's effects
    /// volume in step with the control.
    /// </summary>
    public class EffectsControlMediator : EventMediator
    {
        /// <summary>
        /// The mixer parameter exposed for the effects group.
        /// </summary>
        private const string MixerParameter = "EffectsVolume";

        [Inject]
        public IVolumeControlView view { get; set; }

        [Inject]
        public IBasePlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(VolumeControlEvent.Update, OnUpdate);
            view.Level = playerModel.Settings.Effects;
            SetMixer();
        }

        private void OnUpdate(IEvent payload)
        {
            playerModel.Settings.Effects = view.Level;
            SetMixer();
        }

        private void SetMixer()
        {
            view.Mixer.SetFloat(MixerParameter, view.LinearToDecibel(playerModel.Settings.Effects));
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(VolumeControlEvent.Update, OnUpdate);
        }
    }
}
