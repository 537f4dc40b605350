/*
 * Score value for one score type, read from JSON under the name ScoreType.
 */
using System;
using Assets.Scripts.Project.Enums;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class ScoreVo
	{
		[JsonProperty(PropertyName = "ScoreType")]
		public ScoreType Type;
		public int Score;
	}
}
