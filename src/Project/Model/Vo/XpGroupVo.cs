/*
 * Serializable wrapper around a list of XpVo entries.
 */
using System;
using System.Collections.Generic;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class XpGroupVo
	{
		public List<XpVo> XpList;
	}
}
