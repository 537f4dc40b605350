/*
 * Scene width, aspect ratio and camera field-of-view limits from 35 to 60. The values are public
 * static fields, so any code can change them at runtime.
 */
namespace Assets.Scripts.Project.Config
{
    public class GameConstant
    {
        public static float SceneWidth = 22.5f;
        public static float AspectRatio = 1f;
        public static float CameraMaxFov = 60;
        public static float CameraMinFov = 35;
    }
}
