using Assets.Scripts.Core.Localization;
using strange.extensions.mediation.impl;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Service.Authentication.Imp.View
{
    /// <summary>
    /// Relays the button press to its mediator as GooglePlayToggleEvent.Click, and shows label text
    /// by passing a localization key to the label's Translate component.
    /// </summary>
    public class GooglePlayToggleView : EventView
    {
        public TextMeshProUGUI Label;

        public void OnButtonClick()
        {
            dispatcher.Dispatch(GooglePlayToggleEvent.Click);
        }

        public void SetKey(string key)
        {
            Label.gameObject.GetComponent<Translate>().SetKey(key);
        }
    }
}
