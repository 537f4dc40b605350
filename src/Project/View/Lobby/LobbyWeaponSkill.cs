/*
 * Ties a skill type to a weapon key set in the inspector.
 */
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.View.Lobby
{
	public class LobbyWeaponSkill : MonoBehaviour
	{
		public SkillType SkillType;
		public string weaponKey;
	}
}
