using strange.extensions.mediation.impl;
using TMPro;

namespace Assets.Scripts.Core.Localization
{
    /// <summary>
    /// Sits on a label and shows the text of Key in the current language. The key can come from
    /// the prefab or from SetKey; TranslateMediator fills the text.
    /// </summary>
    public class Translate : EventView
    {
        public string Key;

        public string Text
        {
            set { GetComponent<TextMeshProUGUI>().text = value; }
        }

        /// <summary>
        /// A key set before the mediator is there is still shown, on Start.
        /// </summary>
        public void SetKey(string key)
        {
            Key = key;
            dispatcher.Dispatch(TranslateEvent.KeyChanged);
        }

        protected override void Start()
        {
            base.Start();
            dispatcher.Dispatch(TranslateEvent.Start);
        }
    }
}
