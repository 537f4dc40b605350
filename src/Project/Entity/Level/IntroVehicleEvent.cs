/*
 * Intro vehicle values: GetOff is 0, ActivateInput is 1.
 */
namespace Assets.Scripts.Project.Entity.Level
{
    public enum IntroVehicleEvent
    {
        GetOff,
        ActivateInput
    }
}
