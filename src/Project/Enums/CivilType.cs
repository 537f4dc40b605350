/*
 * Civil type values numbered 0 to 5, with Journalist first and therefore the default.
 */
namespace Assets.Scripts.Project.Enums
{
    public enum CivilType
    {
        Journalist,
        Daughter,
        Doctor,
        Male,
        Female,
        Boy
    }
}
