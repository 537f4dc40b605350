/*
 * Turns the debug panel's buttons into Reset, Success and Fail events on the view's own dispatcher
 * for its mediator to handle. Cancel just destroys the panel's game object and dispatches nothing.
 */
using Assets.Scripts.Core.Manager.Screen;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Project.View.Base
{
    public class DebugScreenView : EventView, IPanelView
    {
        public void OnReset()
        {
            dispatcher.Dispatch(DebugScreenEvent.Reset);
        }

        public void OnSuccess()
        {
            dispatcher.Dispatch(DebugScreenEvent.Success);
        }

        public void OnFail()
        {
            dispatcher.Dispatch(DebugScreenEvent.Fail);
        }

        public void OnCancel()
        {
            Destroy(gameObject);
        }

        public IPanelVo vo { get; set; }
    }
}
