/*
 * Bundles the XP table and the score table into one serializable object, set at construction.
 */
using System;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class GameStaticsVo
	{
		public XpGroupVo XpData;
		public ScoreGroupVo ScoreData;

		public GameStaticsVo(XpGroupVo xpData, ScoreGroupVo scoreData)
		{
			XpData = xpData;
			ScoreData = scoreData;
		}
	}
}
