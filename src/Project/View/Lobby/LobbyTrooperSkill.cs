/*
 * Holds, per skill type, the inspector references to the UI parts that display that skill.
 */
using Assets.Scripts.Project.Enums;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Project.View.Lobby
{
	public class LobbyTrooperSkill : MonoBehaviour
	{
		public SkillType SkillType;

		public Image FillImage;
		public TextMeshProUGUI BonusPower;
		public TextMeshProUGUI LevelLabel;
		public GameObject Info;
	}
}
