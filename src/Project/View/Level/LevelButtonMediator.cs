/*
 * Drives one level button from the result and mission models. The static SelectedButton lets every
 * button mediator unselect the previous button, so only one shows as selected. The Update event,
 * sent when the view's Id is set, locks buttons that have no result; otherwise it shows stars and
 * the label and selects the button of the current level. A click on an unselected unlocked button
 * selects it and makes it the current level, and a click on the already selected button opens team
 * selection.
 */
using Assets.Scripts.Core.Manager.Audio;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Model.Mission;
using Assets.Scripts.Project.Model.Result;
using Assets.Scripts.Project.Model.Vo;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Level
{
    public class LevelButtonMediator : EventMediator
    {
        public static LevelButtonView SelectedButton;
        [Inject] public LevelButtonView view { get; set; }

        [Inject] public IMissionModel missionModel { get; set; }

        [Inject] public IResultModel resultModel { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(LevelButtonEvent.Update,OnUpdate);
            view.dispatcher.AddListener(LevelButtonEvent.Click,OnClick);
            view.dispatcher.AddListener(LevelButtonEvent.PlayIntro,OnPlayIntro);
            view.dispatcher.AddListener(LevelButtonEvent.EffectSound,OnEffectSound);
        }

        private void OnPlayIntro(IEvent payload)
        {
            dispatcher.Dispatch(GamePlayEvent.LoadTutorial);
        }

        private void OnEffectSound(IEvent payload)
        {
            string data = (string)payload.data;
            dispatcher.Dispatch(AudioEvent.Play,data);
        }

        private void OnClick()
        {
            // A second click on the selected button goes on to team selection instead of selecting
            // again.
            if (view.Selected)
            {
                dispatcher.Dispatch(GamePlayEvent.GoSelectTeamScreen);
            }
            else
            {
                missionModel.SetCurrentLevelById(view.Id);
                // The previous button is unselected before this one takes its place in
                // SelectedButton.
                if (SelectedButton != null)
                {
                    SelectedButton.Selected = false;
                }
                SelectedButton = view;
                view.Selected = true;
            }
            
        }
        

        private void OnUpdate()
        {
            ResultVo result = resultModel.GetById(view.Id);
            // No result for this id means the level is not reached yet, so the button is locked
            // and unselected.
            if (result == null)
            {
                view.Selected = false;
                view.Locked = true;
                return;
            }
            
            view.Locked = false;
            view.StarCount = result.Star;
            view.Label.text = view.Id.ToString();

            // The current level's button takes the selection, so the list opens with it marked.
            if (view.Id == missionModel.CurrentLevel.Id)
            {
                if (SelectedButton != null)
                {
                    SelectedButton.Selected = false;
                }
                view.Selected = true;
                SelectedButton = view;
            }
            else
            {
                view.Selected = false;
            }
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(LevelButtonEvent.PlayIntro,OnPlayIntro);
            view.dispatcher.RemoveListener(LevelButtonEvent.Update,OnUpdate);
            view.dispatcher.RemoveListener(LevelButtonEvent.Click,OnClick);
            view.dispatcher.RemoveListener(LevelButtonEvent.EffectSound,OnEffectSound);
        }
    }
}
