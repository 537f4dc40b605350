using Assets.Scripts.Core.Model;
using Assets.Scripts.Service.Localization;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Core.View
{
    /// <summary>
    /// Moves the game on to the next language when the selector is pressed, and keeps the
    /// player's language setting and the selector's label on the language in use.
    /// </summary>
    public class LanguageSelectorMediator : EventMediator
    {
        [Inject]
        public LanguageSelectorView view { get; set; }

        [Inject]
        public IBasePlayerModel playerModel { get; set; }

        [Inject]
        public ILocalizationService localizationService { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(LanguageSelectorEvent.Update, OnUpdate);
            dispatcher.AddListener(LocalizationEvent.LanguageChanged, OnLanguageChanged);
            view.Language = playerModel.Settings.Language;
        }

        private void OnUpdate()
        {
            localizationService.NextLanguage();
        }

        /// <summary>
        /// The event carries the code of the language now in use.
        /// </summary>
        private void OnLanguageChanged(IEvent payload)
        {
            playerModel.Settings.Language = (string) payload.data;
            view.Language = playerModel.Settings.Language;
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(LanguageSelectorEvent.Update, OnUpdate);
            dispatcher.RemoveListener(LocalizationEvent.LanguageChanged, OnLanguageChanged);
        }
    }
}
