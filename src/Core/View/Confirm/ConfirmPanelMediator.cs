/*
 * Mediates a confirmation panel. On register it hides player details, copies the panel vo's texts
 * into the view and listens for confirm and cancel. Either button runs the matching vo callback
 * and destroys the panel. OnRemove shows player details again and removes the listeners.
 */
using Assets.Scripts.Project.Events;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.View.Confirm
{
    public class ConfirmPanelMediator : EventMediator
    {
        [Inject]
        public IConfirmPanelView view { get; set; }

        /// <summary>
        /// Read by every member below, so the panel must be opened with a ConfirmPanelVo.
        /// </summary>
        private ConfirmPanelVo vo
        {
            get { return view.vo as ConfirmPanelVo; }
        }

        public override void OnRegister()
        {
            dispatcher.Dispatch(GamePlayEvent.HidePlayerDetails);
            view.dispatcher.AddListener(ConfirmPanelEvent.Confirm, OnConfirm);
            view.dispatcher.AddListener(ConfirmPanelEvent.Cancel, OnCancel);

            view.Title = vo.Title;
            view.Description = vo.Description;
            view.ConfirmButtonLabel = vo.ButtonLabel;
            view.CancelButtonLabel = vo.CancelButtonLabel;
            view.IconName = vo.Icon;
        }

        private void OnConfirm(IEvent payload)
        {
            // The callback runs before the panel is destroyed; a null callback just closes the
            // panel.
            if (vo.OnConfirm != null)
            {
                vo.OnConfirm();
            }

            Destroy(gameObject);
        }

        private void OnCancel(IEvent payload)
        {
            if (vo.OnCancel != null)
            {
                vo.OnCancel();
            }

            Destroy(gameObject);
        }

        public override void OnRemove()
        {
            // Pairs with the HidePlayerDetails dispatch in OnRegister.
            dispatcher.Dispatch(GamePlayEvent.ShowPlayerDetails);
            view.dispatcher.RemoveListener(ConfirmPanelEvent.Confirm, OnConfirm);
            view.dispatcher.RemoveListener(ConfirmPanelEvent.Cancel, OnCancel);
        }
    }
}
