/*
 * Skill values: Red 0, Green 1, Blue 2.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum SkillType{
		Red,
		Green,
		Blue
	}
}
