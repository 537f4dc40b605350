/*
 * Saved outcome of one level: score, stars, completion and medals. Collected medal indices are
 * stored as comma-separated text in MedalIndexList, and CollectedIndexList converts between that
 * text and a list of integers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Project.Model.Mission;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class ResultVo
	{
		[JsonIgnore]
		public int Id;
		public int Score;
		public int Star;
		public bool IsLevelCompleted;
		public int LevelId;

		[NonSerialized]
		public LevelVo Level;

		[JsonIgnore]
		public List<int> CollectedIndexList
		{
			get
			{
				var list = new List<int>();
				if (MedalIndexList == null)
				{
					return list;
				}

				// Entries that do not parse are skipped, so "2,,x,5" gives [2, 5]; a null string
				// gives an empty list.
				var indexStrList = MedalIndexList.Split(',');
				for (var i = 0; i < indexStrList.Length; ++i)
				{
					int val;
					if (int.TryParse(indexStrList[i], out val))
					{
						list.Add(val);
					}
				}
				
				return list;
			}
			set
			{
				// Setting [1, 4] stores "1,4".
				MedalIndexList = string.Join(",", value.Select(x => x.ToString()).ToArray());
			}
		}

		public string MedalIndexList;
		public int MedalCount;
	}
}
