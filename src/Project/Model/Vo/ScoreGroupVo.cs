/*
 * Serializable wrapper around a list of ScoreVo score entries.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class ScoreGroupVo
	{
		public List<ScoreVo> ScoreList;
	}
}
