/*
 * Marks a lobby slot in the editor with a spawn icon and holds its location and item.
 */
using UnityEngine;

namespace Assets.Tests.Lobby.Scripts
{
	public class LobbySlot : MonoBehaviour {

		public LobbyLocation loc;
		public SlotItem SlotItem;
		
		[JetBrains.Annotations.UsedImplicitly]
		private void OnDrawGizmos()
		{
			Gizmos.color = Color.white;
			Gizmos.DrawIcon(transform.position, "spawn.png", false);
		}

	}
}
