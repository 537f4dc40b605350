/*
 * Links the intro helicopter view to the game. Leaving the helicopter creates the team and starts
 * gameplay audio; the input request activates input and marks the level camera ready; a Skip event
 * skips the intro.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Entity.Level;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class IntroVehicleMediator : EventMediator
    {
        [Inject]
        public IntroVehicleView view { get; set; }

        [Inject]
        public Model.IGameModel gameModel { get; set; }
    
        public override void OnRegister()
        {
            view.dispatcher.AddListener(IntroVehicleEvent.GetOff, OnGetOff);
            view.dispatcher.AddListener(IntroVehicleEvent.ActivateInput, OnActivateInput);
            dispatcher.AddListener(GamePlayEvent.Skip, OnSkip);
        }

        private void OnSkip()
        {
            view.Skip();
        }
    
        private void OnActivateInput(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.ActivateInput);
            // LevelCameraReady is set every time the view asks for input. Skip asks twice, once
            // inside GetOff and once directly.
            gameModel.LevelCameraReady = true;

        }

        private void OnGetOff(strange.extensions.dispatcher.eventdispatcher.api.IEvent payload)
        {
            // Creating the team is tied to leaving the helicopter, whether the intro plays out or
            // is skipped.
            dispatcher.Dispatch(TrooperEvent.CreateTeam);
            dispatcher.Dispatch(AudioEvent.StartGameplay);
        }
    
        public override void OnRemove()
        {
            
            dispatcher.RemoveListener(GamePlayEvent.Skip, OnSkip);
            view.dispatcher.RemoveListener(IntroVehicleEvent.GetOff, OnGetOff);
            view.dispatcher.RemoveListener(IntroVehicleEvent.ActivateInput, OnActivateInput);
        }
    }


}
