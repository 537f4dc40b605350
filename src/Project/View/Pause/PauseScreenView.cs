/*
 * Forwards the pause screen's three button clicks to its mediator as PauseScreenEvent values
 * through the inherited DispatchDelayed.
 */
using Assets.Scripts.Core.View;

namespace Assets.Scripts.Project.View.Pause
{
    public class PauseScreenView : CoreView
    {
        public void OnQuitGameClick()
        {
            DispatchDelayed(PauseScreenEvent.QuitGame);
        }

        public void OnTryAgainClick()
        {
            DispatchDelayed(PauseScreenEvent.TryAgain);
        }

        public void OnResumeClick()
        {
            DispatchDelayed(PauseScreenEvent.Resume);
        }
    }
}
