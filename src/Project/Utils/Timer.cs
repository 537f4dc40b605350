namespace Assets.Scripts.Project.Utils
{
    /// <summary>
    /// Callback that receives the timer that fired it.
    /// </summary>
    public delegate void TimerEvent(Timer timer);

    /// <summary>
    /// The timer TimerEvent hands to its callback. Nothing creates or fires one yet, so it has no
    /// members.
    /// </summary>
    public class Timer
    {
    }
}
