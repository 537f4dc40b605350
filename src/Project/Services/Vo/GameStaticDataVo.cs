/*
 * Serializable pair of upgrade and score-multiplier lists. With no parameterless constructor,
 * Json.NET fills it through this constructor by matching parameter names.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Project.Model.Vo;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Services.Vo
{
    [Serializable]
	public class GameStaticDataVo
    {
		//***** FIELDS ***** //
		public List<UpgradeVo> List;
		public List<ScoreVo> ScoreMultipliers;

		//***** PUBLIC METHODS ***** //
		public GameStaticDataVo (List<UpgradeVo> list, List<ScoreVo> scoreMultipliers)
		{
			List = list;
			ScoreMultipliers = scoreMultipliers;
		}
	}
}
