/*
 * Button view whose click handler dispatches OtherGamesButtonEvent.Click on its own dispatcher,
 * for OtherGamesButtonMediator to handle.
 */
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View.OtherGames
{
    public class OtherGamesButtonView : EventView
    {
        public void OnButtonClick()
        {
            dispatcher.Dispatch(OtherGamesButtonEvent.Click);
        }
    }
}
