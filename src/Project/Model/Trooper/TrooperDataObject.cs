/*
 * Unity asset carrying the list of trooper definitions that TrooperModel loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class TrooperDataObject : ScriptableObject
	{
		public List<TrooperVo> GroupList;
	}
}
