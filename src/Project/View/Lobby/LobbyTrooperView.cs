/*
 * Shows one lobby trooper: setting Vo swaps the renderer's mesh and material to the trooper
 * asset's lobby versions, and slot items can be switched on or a tween replayed.
 */
using Assets.Scripts.Project.Model.Team;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Project.View.Lobby
{
	public class LobbyTrooperView : MonoBehaviour {

		public SkinnedMeshRenderer Renderer;
		
		public GameObject[] SlotItems;

		private PlayerTrooperVo _vo;
		
		public PlayerTrooperVo Vo
		{
			get => _vo;
			set
			{
				_vo = value;
				Renderer.sharedMesh = _vo.Trooper.Asset.LobbyModel;
				Renderer.sharedMaterial = _vo.Trooper.Asset.LobbyMaterial;
			}
		}

		public void HitBox()
		{
			// Slot index 3 must exist and carry a DOTweenAnimation.
			DOTweenAnimation tween = SlotItems[3].transform.GetComponent<DOTweenAnimation>();
			tween.DORestart();
			tween.DOPlay();
		}

		public void SetSlotItem(int index)
		{
			SlotItems[index].SetActive(true);
		}
	}
}
