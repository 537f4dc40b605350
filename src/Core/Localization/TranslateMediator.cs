using Assets.Scripts.Service.Localization;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.Localization
{
    /// <summary>
    /// Writes the text of the view's key on Start, whenever the key changes and whenever the
    /// language changes. A label with no key keeps its text.
    /// </summary>
    public class TranslateMediator : EventMediator
    {
        [Inject]
        public Translate view { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(TranslateEvent.Start, OnTranslate);
            view.dispatcher.AddListener(TranslateEvent.KeyChanged, OnTranslate);
            dispatcher.AddListener(LocalizationEvent.LanguageChanged, OnTranslate);
        }

        private void OnTranslate()
        {
            if (string.IsNullOrEmpty(view.Key)) return;
            view.Text = localizationService.GetText(view.Key);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(TranslateEvent.Start, OnTranslate);
            view.dispatcher.RemoveListener(TranslateEvent.KeyChanged, OnTranslate);
            dispatcher.RemoveListener(LocalizationEvent.LanguageChanged, OnTranslate);
        }
    }
}
