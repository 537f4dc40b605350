/*
 * View that shows a language name in a label and, on click, dispatches
 * LanguageSelectorEvent.Update for its mediator to act on.
 */
using strange.extensions.mediation.impl;
using TMPro;

namespace Assets.Scripts.Core.View
{
    public class LanguageSelectorView : EventView
    {
        public TextMeshProUGUI LanguageLabel;

        /// <summary>
        /// Write-only; a value is dropped when no label is assigned, instead of throwing.
        /// </summary>
        public string Language
        {
            set
            {
                if (LanguageLabel != null)
                {
                    LanguageLabel.text = value;
                }
            }
        }

        public void OnLanguageClick()
        {
            dispatcher.Dispatch(LanguageSelectorEvent.Update);
        }
    }
}
