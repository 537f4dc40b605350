/*
 * None sits at 0, followed by eight directions running clockwise from Up (1) to UpLeft (8).
 */
namespace Assets.Scripts.Project.Utils
{
    public enum SwipeDirection {
        None, 
        Up, 
        UpRight,
        Right,
        DownRight,
        Down,
        DownLeft,
        Left,
        UpLeft
    }
}
