/*
 * Other-games button has one value, Click, numbered 0.
 */
using Assets.Scripts.Core.Model.Vo;

namespace Assets.Scripts.Core.View.OtherGames
{
    public enum OtherGamesButtonEvent
    {
        Click
    }
}
