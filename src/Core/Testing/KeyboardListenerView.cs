/*
 * On each frame with a new key press, dispatches that frame's typed characters as a KeyPressed
 * event.
 */
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.Testing
{
    public class KeyboardListenerView : EventView
    {
        private void Update()
        {
            if (!Input.anyKeyDown)
            {
                return;
            }

            // Keys that type no character, such as shift or the arrows, leave inputString empty
            // and are ignored.
            if (Input.inputString != string.Empty)
            {
                dispatcher.Dispatch(KeyboardEvent.KeyPressed, Input.inputString);
            }
        }
    }
}
