/*
 * Top bar elements numbered 0 to 3, passed in any number to IViewModel.ChangeTopBar.
 */
namespace Assets.Scripts.Project.View.TopBar
{
    public enum TopBarElements
    {
        Profile,
        Bullet,
        Coin,
        Settings
    }
}
