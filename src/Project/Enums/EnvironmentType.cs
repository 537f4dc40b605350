/*
 * Environment values numbered 0 to 4, with Lobby at 0 as the default.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum EnvironmentType
    {
        Lobby,
        RuralAreas,
        MilitaryBase,
        Village,
        UrbanAreas
    }
}
