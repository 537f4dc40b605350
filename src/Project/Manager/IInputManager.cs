/*
 * Input contract with a dispatcher, a write-only Camera and a read-only Cursor transform; the
 * Camera can be set but never read back.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace Assets.Scripts.Project.Manager
{
    public interface IInputManager {
        IEventDispatcher dispatcher { get; }
        Camera Camera { set; }
        void ShowTrooperCircle(GameObject trooper);
        Transform Cursor { get; }
        void Hack();
    }
}
