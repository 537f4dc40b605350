using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Newtonsoft.Json;
using UnityEngine;

namespace Assets.Scripts.Service.Localization
{
    /// <summary>
    /// Reads the language list from Resources/Localization/Languages and each language's texts
    /// from Resources/Localization/&lt;code&gt;, a JSON object of key to text. The default language is
    /// loaded on construction, so texts are there before any language is set.
    /// </summary>
    public class SmartLocalizationService : ILocalizationService
    {
        private const string Folder = "Localization/";

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        private LanguageList _languageList;
        private string _currentCode;
        private Dictionary<string, string> _texts;

        [PostConstruct]
        public void OnPostConstruct()
        {
            var asset = Resources.Load<TextAsset>(Folder + "Languages");
            _languageList = JsonConvert.DeserializeObject<LanguageList>(asset.text);

            Load(_languageList.Default);
        }

        public string GetText(string key, params object[] args)
        {
            string text;
            if (!_texts.TryGetValue(key, out text))
            {
                Debug.LogWarning("No text for key " + key + " in language " + _currentCode);
                return key;
            }

            if (args == null || args.Length == 0)
            {
                return text;
            }

            return string.Format(text, args);
        }

        /// <summary>
        /// A code missing from the language list is ignored and the current language stays.
        /// </summary>
        public void SetLanguageByCode(string code)
        {
            if (!_languageList.Languages.Contains(code))
            {
                Debug.LogWarning("Language not supported: " + code);
                return;
            }

            Load(code);
            dispatcher.Dispatch(LocalizationEvent.LanguageChanged, _currentCode);
        }

        public string GetDefaultLanguageCode()
        {
            return _languageList.Default;
        }

        public void NextLanguage()
        {
            var index = _languageList.Languages.IndexOf(_currentCode);
            var next = _languageList.Languages[(index + 1) % _languageList.Languages.Count];

            SetLanguageByCode(next);
        }

        private void Load(string code)
        {
            var asset = Resources.Load<TextAsset>(Folder + code);
            _texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
            _currentCode = code;
        }

        /// <summary>
        /// Contents of Languages.json: the codes in the order NextLanguage goes through them, and
        /// the one to start with.
        /// </summary>
        private class LanguageList
        {
            public string Default;
            public List<string> Languages;
        }
    }
}
