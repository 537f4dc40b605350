/*
 * Draws a spawn icon at this object's position so the spot shows in the Scene view.
 */
using UnityEngine;

namespace Assets.Tests.Lobby.Scripts
{
	public class LobbySlotGizmo : MonoBehaviour {
	
		[JetBrains.Annotations.UsedImplicitly]
		private void OnDrawGizmos()
		{
			Gizmos.color = Color.white;
			Gizmos.DrawIcon(transform.position, "spawn.png", false);
		}

	}
}
