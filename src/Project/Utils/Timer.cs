namespace Assets.Scripts.Project.Utils
{
    /// <summary>
    /// Callback that receives the timer that fired it.
    /// </summary>
    public delegate void TimerEvent(Timer timer);
}
