/*
 * Score categories CivilDead 0, EnemyDead 1 and QuestCompleted 2, taken by
 * IPlayerModel.GetScoreByType.
 */
namespace Assets.Scripts.Project.Enums
{
	public enum ScoreType
	{
		CivilDead,
		EnemyDead,
		QuestCompleted
	}
}
