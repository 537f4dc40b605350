using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace Assets.Scripts.Core.View
{
    /// <summary>
    /// Base view of screens and panels whose buttons answer a moment after the press. The wait is
    /// on real time, so it also ends while the game is paused with a time scale of 0.
    /// </summary>
    public class CoreView : EventView
    {
        /// <summary>
        /// Seconds between the call and the dispatch, long enough for a button to show its press.
        /// </summary>
        private const float DispatchDelay = 0.1f;

        /// <summary>
        /// Dispatches evt on this view's dispatcher after DispatchDelay. Nothing is sent if the
        /// view is disabled or destroyed before then.
        /// </summary>
        protected void DispatchDelayed(object evt)
        {
            StartCoroutine(DispatchDelayedInner(evt));
        }

        private IEnumerator DispatchDelayedInner(object evt)
        {
            yield return new WaitForSecondsRealtime(DispatchDelay);
            dispatcher.Dispatch(evt);
        }
    }
}
