namespace Assets.Scripts.Service.Localization
{
    /// <summary>
    /// LanguageChanged carries the code of the language now in use. The contexts bridge it, so
    /// texts in every scene can follow the change.
    /// </summary>
    public enum LocalizationEvent
    {
        LanguageChanged
    }
}
