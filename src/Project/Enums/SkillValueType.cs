/*
 * Skill stat values numbered 0 to 4, passed with a trooper key to IPlayerModel.TrooperLevelUp.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum SkillValueType{
		Health,
		Speed,
		Attack,
		Range,
		Accuracy
	}
}
