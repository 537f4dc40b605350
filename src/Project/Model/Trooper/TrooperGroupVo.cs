/*
 * Serializable list of trooper definitions, accepted as a source by TrooperModel.Load.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class TrooperGroupVo
	{
		public List<TrooperVo> GroupList;
	}
}
