namespace Assets.Scripts.Service.Localization
{
    /// <summary>
    /// Texts of the current language, by key. Languages are named by their two-letter code.
    /// </summary>
    public interface ILocalizationService
    {
        /// <summary>
        /// The text for key in the current language, formatted with args when any are given. A key
        /// the language lacks comes back as itself.
        /// </summary>
        string GetText(string key, params object[] args);

        void SetLanguageByCode(string code);

        string GetDefaultLanguageCode();

        /// <summary>
        /// Switches to the next language of the list, after the last one back to the first.
        /// </summary>
        void NextLanguage();
    }
}
