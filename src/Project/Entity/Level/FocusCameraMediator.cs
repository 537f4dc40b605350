/*
 * Receives GamePlayEvent.Dialog with a list of QuestDialog steps. Unless the first step is
 * FreezeCam, it disables input, stops troopers and enables the cinematic mode. It localizes each
 * character step's key and picks the focus target before passing the list to FocusCamera. When the
 * view reports ActiveInput, it turns input back on and disables the cinematic mode.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Events;
using Assets.Scripts.Project.Manager.Quest;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Service.Localization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Entity.Level
{
    public class FocusCameraMediator : EventMediator
    {
        [Inject]
        public FocusCamera view { get; set; }
        [Inject]
        public ITeamModel teamModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void OnRegister()
        {
            dispatcher.AddListener(GamePlayEvent.Dialog, OnDialog);
            view.dispatcher.AddListener(FocusCameraEvent.ActiveInput, OnActiveInput);
        }

        private void OnActiveInput()
        {
            dispatcher.Dispatch(GamePlayEvent.ActivateInput);

            dispatcher.Dispatch(GamePlayEvent.DisableCinematic);
        }

        private void OnDialog(IEvent payload)
        {
            List<QuestDialog> QD = (List<QuestDialog>)payload.data;
            // Only the first step's FreezeCam decides whether input and cinematic mode change.
            if (!QD[0].FreezeCam)
            {

                dispatcher.Dispatch(GamePlayEvent.DeactivateInput);
                dispatcher.Dispatch(TrooperEvent.Stop);
                dispatcher.Dispatch(GamePlayEvent.EnebleCinematic);
            }

            foreach (var item in QD)
            {
                // Steps with Char None keep their DialogKey and FocusTarget as they are.
                if (item.Char != CharEnum.None)
                {
                    // The localized text replaces the key on the step object in the passed list.
                    item.DialogKey = localizationService.GetText(item.DialogKey);
                    // The lookup key is "char0" plus the enum value; a value of 2 gives "char02".
                    AssignedTrooperVo trooper = teamModel.GetAssignedByKey("char0" + item.Char.GetHashCode());
                    // A missing or dead trooper falls back to the captain as the focus target.
                    if (trooper != null && !trooper.TrooperObject.GetComponent<DamageTaker>().IsDead)
                    {
                        item.FocusTarget = trooper.TrooperObject.transform;
                    }
                    else
                    {
                        item.FocusTarget = teamModel.Captain.transform;
                    }
                }
            }

            view.Dialog(QD);
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(GamePlayEvent.Dialog, OnDialog);
            view.dispatcher.RemoveListener(FocusCameraEvent.ActiveInput, OnActiveInput);
        }
    }
}
