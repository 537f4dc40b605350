using System.Collections;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.NetConnection
{
    /// <summary>
    /// Reads the connection from Application.internetReachability. The checks run on the context
    /// view, so they stop with it.
    /// </summary>
    public class NetConnectionService : INetConnectionService
    {
        /// <summary>
        /// Seconds between two checks when Init was given repeat.
        /// </summary>
        private const float CheckInterval = 5f;

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        public bool Available { get; private set; }

        public void Init(bool repeat)
        {
            contextView.GetComponent<ContextView>().StartCoroutine(Watch(repeat));
        }

        public void Check()
        {
            var available = IsReachable();
            if (available == Available)
            {
                return;
            }

            Available = available;
            dispatcher.Dispatch(NetConnectionEvent.StatusChanged, Available);
        }

        private IEnumerator Watch(bool repeat)
        {
            // Waits a frame, so the caller of Init has added its listener before the first status
            // is sent.
            yield return null;

            Available = IsReachable();
            dispatcher.Dispatch(NetConnectionEvent.StatusChanged, Available);

            while (repeat)
            {
                yield return new WaitForSecondsRealtime(CheckInterval);
                Check();
            }
        }

        private static bool IsReachable()
        {
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }
}
