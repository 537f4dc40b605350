/*
 * Single testing value, KeyPressed, which is 0.
 */
namespace Assets.Scripts.Core.Testing
{
    public enum KeyboardEvent
    {
        KeyPressed
    }
}
