/*
 * Relays each KeyPressed event from the keyboard view to the context dispatcher, using the typed
 * text itself as the event type, so any command bound to that string runs.
 */
using JetBrains.Annotations;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.Testing
{
    public class KeyboardListenerMediator : EventMediator
    {
        [Inject] public KeyboardListenerView view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(KeyboardEvent.KeyPressed, OnKeyPressed);
        }

        private void OnKeyPressed(IEvent payload)
        {
            // Input.inputString can hold several characters from one frame, such as "lx", and that
            // string would not match a binding for "l".
            dispatcher.Dispatch(payload.data);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(KeyboardEvent.KeyPressed, OnKeyPressed);
        }
    }
}
