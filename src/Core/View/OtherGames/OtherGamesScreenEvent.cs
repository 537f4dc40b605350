/*
 * Other-games screen values numbered 0 to 3: Back, Previous, Next, Click.
 */
namespace Assets.Scripts.Core.View.OtherGames
{
    public enum OtherGamesScreenEvent
    {
        Back,
        Previous,
        Next,
        Click
    }
}
