/*
 * Rate-us panel view: a rating click stores the chosen value in Rate and then sends the Rate event
 * through DispatchDelayed, while Escape sends Cancel the same way; Rate is set before the
 * dispatch, so a handler can read it.
 */
using Assets.Scripts.Core.Manager.Screen;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Core.View
{
    public class RateUsPanelView : CoreView, IPanelView
    {
        public int Rate { get; private set; }

        public IPanelVo vo { get; set; }

        public void OnRateClick(int rate)
        {
            Rate = rate;
            DispatchDelayed(RateUsPanelEvent.Rate);
        }

        [UsedImplicitly]
        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                DispatchDelayed(RateUsPanelEvent.Cancel);
            }
        }
    }
}
