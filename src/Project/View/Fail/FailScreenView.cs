/*
 * Fail-screen view that turns its two button clicks into QuitGame and TryAgain events for its
 * mediator and holds the AudioSource that the mediator plays.
 */
using Assets.Scripts.Core.View;
using UnityEngine;

namespace Assets.Scripts.Project.View.Fail
{
    public class FailScreenView : CoreView
    {
        public AudioSource AudioSource;

        protected override void Start()
        {
            base.Start();

            AudioSource = GetComponent<AudioSource>();
        }

        public void OnQuitGameClick()
        {
            DispatchDelayed(FailScreenEvent.QuitGame);
        }

        public void OnTryAgainClick()
        {
            DispatchDelayed(FailScreenEvent.TryAgain);
        }
    }
}
