/*
 * Internal enum (no access modifier) of three circle kinds: MoveCircle 0, EnemyCircle 1,
 * TeamCircle 2.
 */
namespace Assets.Scripts.Project.Manager
{
	enum SelectedCircle {
		MoveCircle,
		EnemyCircle,
		TeamCircle
	}
}
