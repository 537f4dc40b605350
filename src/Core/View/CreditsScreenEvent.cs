/*
 * Credits screen values: Skip is 0, OtherGames is 1.
 */
namespace Assets.Scripts.Core.View
{
    public enum CreditsScreenEvent {
        Skip,
        OtherGames
    }
}
