namespace Assets.Scripts.Core.View.Volume
{
    /// <summary>
    /// Keeps the music level of the settings and the mixer's music volume in step with the control.
    /// </summary>
    public class MusicControlMediator : VolumeControlMediator
    {
        protected override string MixerParameter
        {
            get { return "MusicVolume"; }
        }

        protected override float Volume
        {
            get { return playerModel.Settings.Music; }
            set { playerModel.Settings.Music = value; }
        }
    }
}
