/*
 * Quality selector has one value, Update, numbered 0.
 */
namespace Assets.Scripts.Core.View
{
    public enum QualitySelectorEvent {
        Update
    }
}
