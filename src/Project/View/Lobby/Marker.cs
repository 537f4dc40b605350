/*
 * Pulses a marker in a loop: it shrinks to 0.8 after 1 s, springs back by 1.3 s and repeats every
 * 2.3 s. Close kills the loop and hides it; Open regrows it and restarts the loop.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.View.Lobby
{
	public class Marker : MonoBehaviour
	{
		[UsedImplicitly]
		private void Start () {
			Animate();
		}
		
		private void Animate()
		{
			transform.DOScale(Vector3.one * 0.8f, 0.3f).SetEase(Ease.InQuad).SetDelay(1f);
			transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutElastic).SetDelay(1.3f).OnComplete(Animate);
		}

		public void Close()
		{
			transform.DOKill();
			transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack);
		}
		
		public void Open()
		{
			transform.DOKill();
			transform.DOScale(Vector3.one, 0.9f).SetEase(Ease.OutBack).SetDelay(0.9f).OnComplete(Animate);
		}
	}
}
