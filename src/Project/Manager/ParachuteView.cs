/*
 * Any collider entering this trigger makes the manager ground the item data attached here.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Manager
{
	public class ParachuteView : MonoBehaviour
	{
		public CollectibleManager manager;
		public CollectItemData CollectItemData;

		[JetBrains.Annotations.UsedImplicitly]
		private void OnTriggerEnter(Collider other)
		{
			manager.Ground(CollectItemData);
		}
	}
}
