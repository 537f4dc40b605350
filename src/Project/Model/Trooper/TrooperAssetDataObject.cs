/*
 * Unity asset holding lists of trooper visuals, suit styles, enemy looks and civilian looks;
 * TrooperModel loads it from Resources and indexes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class TrooperAssetDataObject : ScriptableObject
	{
		public List<TrooperAssetVo> List;
		public List<TrooperSuitVo> SuitList;
		public List<EnemySuitVo> EnemyList;
		public List<CivilSuitVo> CivilList;
	}
}
