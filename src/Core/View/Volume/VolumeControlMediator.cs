using Assets.Scripts.Core.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View.Volume
{
    /// <summary>
    /// Shows a volume level of the settings and keeps the settings and the mixer's volume of that
    /// group in step with the control.
    /// </summary>
    public abstract class VolumeControlMediator : EventMediator
    {
        /// <summary>
        /// The mixer parameter exposed for the group.
        /// </summary>
        protected abstract string MixerParameter { get; }

        /// <summary>
        /// The group's level in the player's settings.
        /// </summary>
        protected abstract float Volume { get; set; }

        [Inject]
        public IVolumeControlView view { get; set; }

        [Inject]
        public IBasePlayerModel playerModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(VolumeControlEvent.Update, OnUpdate);
            view.Level = Volume;
            SetMixer();
        }

        private void OnUpdate(IEvent payload)
        {
            Volume = view.Level;
            SetMixer();
        }

        private void SetMixer()
        {
            view.Mixer.SetFloat(MixerParameter, view.LinearToDecibel(Volume));
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(VolumeControlEvent.Update, OnUpdate);
        }
    }
}
