/*
 * Serializable holder for the flag recording whether the tutorial is completed.
 */
using System;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class ExtraSettingsVo
	{
		public ExtraSettingsVo()
		{
		}

		public bool TutorialCompleted { get; set; }
	}
}
