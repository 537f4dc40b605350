/*
 * Names of screens and UI elements as string constants, grouped into common screens and those
 * shown during play; each value equals its field name.
 */
namespace Assets.Scripts.Project.Enums
{
    public class GameElement
    {
        #region Common

        public const string CurrentScreen = "CurrentScreen";
        public const string LobbyScreen = "LobbyScreen";
        public const string TrooperScreen = "TrooperScreen";
        public const string GunShopScreen = "GunShopScreen";
        public const string BulletShopScreen = "BulletShopScreen";
        public const string CoinShopScreen = "CoinShopScreen";

        #endregion

        #region Play

        public const string LevelScreen = "LevelScreen";
        public const string TeamScreen = "TeamScreen";
        public const string HudScreen = "HudScreen";
        public const string PauseScreen = "PauseScreen";
        public const string SuccessScreen = "SuccessScreen";
        public const string FailScreen = "FailScreen";
        public const string TopBar = "TopBar";

        #endregion

        /// <summary>
        /// MapScreen is kept outside both regions.
        /// </summary>
        public const string MapScreen = "MapScreen";
    }
}
