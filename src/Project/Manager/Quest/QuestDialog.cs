/*
 * Serializable settings for one dialog line: camera focus target, text key, speaker and camera
 * behaviour.
 */
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest
{
	[System.Serializable]
	public class QuestDialog
	{
		public Transform FocusTarget;
		public string DialogKey;
		public bool CutTransition;
		public CharEnum Char;
		public float FocusDuration = 1;
		public bool FreezeCam;
	}
}
