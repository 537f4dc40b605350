/*
 * Serializable record pairing an enemy type with its material, its mesh and a material count.
 */
using System;
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class EnemySuitVo
	{
		public EnemyType Type;
		public Material Material;
		public Mesh Model;
		public int MaterialCount;
	}
}
