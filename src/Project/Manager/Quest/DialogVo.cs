/*
 * Pairs a scene Transform with a string key for a dialog entry.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Manager.Quest
{
	[System.Serializable]
	public class DialogVo
	{
		public Transform Target;
		public string Key;
	}
}
