/*
 * Unity layer names as string constants; they match the literal layer names that the input manager
 * passes to LayerMask.NameToLayer, so renaming a layer means changing both.
 */
namespace Assets.Scripts.Project.Enums
{
   public class GameLayer
    {
        public const string UI = "UI";
        public const string Ground = "Ground";
        public const string Enemy = "Enemy";
        public const string EnemyCollider = "EnemyCollider";
        public const string Trooper = "Trooper";
        public const string TrooperSensor = "TrooperSensor";
        public const string Bullet = "Bullet";
        public const string CameraPlane = "CameraPlane";
    }
}
