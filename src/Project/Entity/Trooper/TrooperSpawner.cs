/*
 * Marks a spawn spot in the scene and holds a trooper template; its only behaviour is an editor
 * gizmo.
 */
using Assets.Scripts.Project;
using Assets.Scripts.Project.Events;
using JetBrains.Annotations;
using UnityEngine;
using Object = UnityEngine.Object;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Behaviour;
using Assets.Scripts.Project.Model.Trooper;
using Assets.Scripts.Project.Model.Inventory;
using Assets.Scripts.Project.Model.Item;
using strange.extensions.mediation.impl;
using Random = UnityEngine.Random;

namespace Assets.Scripts.Project.Entity.Trooper {
	public class TrooperSpawner : EventView {
		public GameObject TrooperTemplate;
		#region Gizmos

		/// <summary>
		/// Draws a green wire sphere of radius 2 around the spawner so the spot shows in the Scene
		/// view.
		/// </summary>
		[UsedImplicitly]
		private void OnDrawGizmos() {
			Gizmos.color=Color.green;
			Gizmos.DrawWireSphere(transform.position, 2f);
		}
		#endregion
	}
}
