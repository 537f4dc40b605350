/*
 * Events raised by localization, for starting and for a changed key.
 */
namespace Assets.Scripts.Core.Localization
{
    public enum TranslateEvent
    {
        KeyChanged,
        Start
    }
}
