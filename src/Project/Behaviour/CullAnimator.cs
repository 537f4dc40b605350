/*
 * Turns an object's Animator, listed behaviours, colliders and optional NavMeshAgent on or off
 * together. The parameterless SetValue applies the visibility of this object's
 * SkinnedMeshRenderer; it runs at Start and when the object becomes visible, and also when it
 * becomes invisible unless DontHide is set, so a DontHide object stays active off-screen.
 * SetValue(bool) forces a state and relies on the Animator cached by an earlier parameterless
 * call.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour
{
	public class CullAnimator : MonoBehaviour
	{ 
		public MonoBehaviour[] List;
		public bool DontHide;
		public Collider[] ColliderList;
		public UnityEngine.AI.NavMeshAgent Agent;
		
		private Animator _animator;
		private SkinnedMeshRenderer _renderer;
		
		[UsedImplicitly]
		void Start ()
		{
			SetValue();
		}

		public void SetValue()
		{
			_animator = GetComponent<Animator>();
			_renderer = GetComponent<SkinnedMeshRenderer>();
			
			_animator.enabled = _renderer.isVisible;
			foreach(var component in List) 
			{
				component.enabled = _renderer.isVisible;
			}
				
			foreach (var item in ColliderList)
			{
				item.enabled = _renderer.isVisible;
			}

			if (Agent != null)
			{
				Agent.enabled = _renderer.isVisible;
			}
		}
		
		public void SetValue(bool active)
		{
			_animator.enabled = active;
			
			foreach(var component in List) 
			{
				component.enabled = active;
			}
				
			foreach (var item in ColliderList)
			{
				item.enabled = active;
			}

			if (Agent != null)
			{
				Agent.enabled = active;
			}
		}
		
		[UsedImplicitly]
		void OnBecameInvisible ()
		{
			if (!DontHide)
			{
				SetValue();
			}
		}
		
		[UsedImplicitly]
		void OnBecameVisible ()
		{
			SetValue();
		}
	}
}
