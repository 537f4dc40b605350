/*
 * Lobby material, meshes and thumbnail for one trooper, matched to its TrooperVo by MetaKey.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Project.Model.Trooper
{
	[Serializable]
	public class TrooperAssetVo
	{
		public string MetaKey;
		public Material LobbyMaterial;
		public Mesh LobbyModel;
		public Mesh HeadModel;
		public Sprite Thumbnail;
	}
}
