namespace Assets.Scripts.Core.View.Volume
{
    /// <summary>
    /// Keeps the effects level of the settings and the mixer's effects volume in step with the
    /// control.
    /// </summary>
    public class EffectsControlMediator : VolumeControlMediator
    {
        protected override string MixerParameter
        {
            get { return "EffectsVolume"; }
        }

        protected override float Volume
        {
            get { return playerModel.Settings.Effects; }
            set { playerModel.Settings.Effects = value; }
        }
    }
}
