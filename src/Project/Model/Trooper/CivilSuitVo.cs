/*
 * Serializable record pairing a civilian type with the material and mesh that draw it.
 */
using System;
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class CivilSuitVo
	{
		public CivilType Type;
		public Material Material;
		public Mesh Model;
	}
}
