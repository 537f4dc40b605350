/*
 * Drives the child Animator every frame from four inspector flags. The flags are checked in order,
 * so only the first one set takes effect. Nothing here resets the Die and Shoot bools or the Speed
 * float once they are set.
 */
using UnityEngine;

namespace Assets.Scripts.Project.Screenshot
{
	public class ScreenShotCharPoser : MonoBehaviour
	{
		private Animator _animator;
		public bool SelamVer;
		public bool Geberik;
		public bool AtesEt;
		public bool kostur;

		private void Start()
		{
			_animator = GetComponentInChildren<Animator>();
		}

		private void Update()
		{
			if (SelamVer)
			{
				_animator.SetTrigger("Greet");
			}
			else if (Geberik)
			{
				_animator.SetBool("Die", true);
			}
			else if (AtesEt)
			{
				_animator.SetBool("Shoot", true);
			}
			else if (kostur)
			{
				_animator.SetFloat("Speed", 0.5f);
			}
		}
	}
}
