/*
 * Command that creates a "KeyboardListener" object carrying a KeyboardListenerView under the
 * context view. It also binds the event key "l" to ChangeLanguageCommand, so typing l runs that
 * command through the keyboard mediator.
 */
using Assets.Scripts.Project.Controller.Base;
using JetBrains.Annotations;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using UnityEngine;

namespace Assets.Scripts.Core.Testing
{
    public class AddKeyboardListener : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        public override void Execute()
        {
            var go = new GameObject("KeyboardListener");
            go.AddComponent<KeyboardListenerView>();
            go.transform.SetParent(ContextView.transform);

            // The plain string is the event key, matching the typed text that
            // KeyboardListenerMediator re-dispatches.
            commandBinder.Bind("l").To<ChangeLanguageCommand>();
        }
    }
}
