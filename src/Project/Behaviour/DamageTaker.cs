/*
 * Tracks health for a character and handles its death. Damage lowers health, alerts a child
 * EnemySensor, updates the health bar, notifies every IMortal on the object and calls Dead when
 * health reaches about zero. Dead sets IsDead, notifies the IMortals, turns off the shadow
 * projector, agent and collider, sets the Animator's Die flag and tweens the blood decal before
 * passing it to a BloodAbsorber. Revert restores full health, resets the blood and re-enables the
 * collider and projector, while Heal adds health up to the initial value only while the character
 * is alive.
 */
using Assets.Scripts.Project.Entity.Enemy;
using Assets.Scripts.Project.Entity.Trooper;
using DG.Tweening;
using System;
using strange.extensions.mediation.impl;

namespace Assets.Scripts.Project.Behaviour
{
    using UnityEngine.AI;
    using UnityEngine;

    public class DamageTaker : EventView
	{
		public float _initialHealth = 100.0f;
		private HealthBarView _healthBar;
		private float _currentHealth;

		public bool IsDead = false;

		public ShadowProjector Blood;

		private NavMeshAgent _agent;
		private Animator _animator;
		private Animation _animationParent;

		public bool IsBoss = false;
		public bool GodMod = false;

		protected override void Start () 
		{
			base.Start();
			_healthBar = GetComponentInChildren<HealthBarView>();
			_currentHealth = _initialHealth;
			_agent = GetComponent<NavMeshAgent>();
			_animator = GetComponentInChildren<Animator>();
		}

		public float Health
		{
			get { return _currentHealth; }
			set { _currentHealth = value; }
		}	
		
		public float InitialHealth
		{
			get { return _initialHealth; }
			// Setting the maximum also refills current health to that value.
			set
			{
				_initialHealth = value;
				_currentHealth = _initialHealth;
			}
		}

		public void Damage( float damage)
		{
			if (GodMod)
			{
				return;
			}
			
			IMortal[] mortals = GetComponents<IMortal>();
			_currentHealth -= damage;

			var sensor = GetComponentInChildren<EnemySensor>();

			if (sensor != null)
			{
				sensor.Alert(false);
			}
			
			// When a boss's health drops below 150, the boss becomes invulnerable with 30 health
			// and drops its item instead. This return skips the health bar, the IMortal notices
			// and death, and GodMod makes later Damage calls return at once. For example, a boss
			// at 160 that takes 20 damage ends at 30, not 140.
			if (IsBoss && _currentHealth<150)
			{
				GodMod = true;
				_currentHealth = 30;
				GetComponentInParent<Assets.Scripts.Project.Entity.Enemy.Enemy>().DropItem();
				return;
			}

			// Clamping at 0 lets the near-zero check below catch overkill as well: 10 health
			// taking 25 becomes 0, and the character dies.
			if (_currentHealth < 0)
			{
				_currentHealth = 0;
			}
			
			if (_healthBar != null)
			{
				_healthBar.Health = _currentHealth / _initialHealth;
			}

			foreach (IMortal mortal in mortals)
			{
				mortal.Damaged();
			}
			if (Math.Abs(_currentHealth) < 0.1f)
			{
				Dead();
			}
		}

		public void Revert()
		{
			_currentHealth = _initialHealth;
			IsDead = false;
			if (Blood!=null)
			{
				Blood.transform.localScale = Vector3.one;
				Blood.gameObject.SetActive(false);
				Blood.ShadowSize = 0;
			}
			
			var collider = GetComponent<Collider>();
			if (collider!= null)
			{
				collider.enabled = true;
			}
			if(GetComponent<ShadowProjector>()!=null)
			{
				GetComponent<ShadowProjector>().enabled = true;
			}
		}

		void Dead()
		{
			IsDead = true;
			IMortal[] mortals = GetComponents<IMortal>();
			foreach (IMortal mortal in mortals)
			{
				mortal.Dead();
			}

			if (Blood!=null)
			{
				Blood.gameObject.SetActive(true);
				Blood.transform.localScale = Vector3.one;
				
				// Tweens the decal's shadow size to 0.04 over 4 seconds after a 0.8-second delay.
				// On completion the decal is detached from this object, so it is not destroyed
				// along with it, its size is set to 4, and its BloodAbsorber, if present, fades
				// and destroys it.
				DOTween.To(Getter,
					Setter, 0.04f, 4).SetEase(Ease.OutQuart).SetDelay(0.8f).OnComplete(delegate {
						Blood.transform.SetParent(null);
						Blood.transform.localScale = Vector3.one;
						
						Blood.ShadowSize = 4;
						BloodAbsorber bloodAbsorber = Blood.gameObject.GetComponent<BloodAbsorber>();
						if (bloodAbsorber!=null)
						{
							bloodAbsorber.Init();
						};
					});
			}
			
			if (GetComponent<ShadowProjector>() != null)
			{
				GetComponent<ShadowProjector>().enabled = false;
			}

			if (_agent != null)
			{
				_agent.enabled = false;
			}

			if (_animator != null)
			{
				_animator.SetBool("Die", true);
			}
						
			Collider collider = GetComponent<Collider>();
			if (collider!= null)
			{
				collider.enabled = false;
			}
		}


		private void Setter(float pNewValue)
		{
			Blood.ShadowSize = pNewValue;
		}

		private float Getter()
		{
			return Blood.ShadowSize;
		}

		/// <summary>
		/// Destroys this GameObject after a one-second delay.
		/// </summary>
		public void DestroyYourself()
		{
			Destroy(gameObject,1);
		}

		/// <summary>
		/// Does nothing after death; for example, 90 of 100 health healed by 20 is capped at 100.
		/// </summary>
		public void Heal(float amount)
		{
			if (IsDead)
			{
				return;
			}
			
			_currentHealth += amount;

			if (_currentHealth > _initialHealth)
			{
				_currentHealth = _initialHealth;
			}

			if (_healthBar != null)
			{
				_healthBar.Health = _currentHealth / _initialHealth;
			}
		}

		/// <summary>
		/// Returns current health as a fraction of initial health, for example 25 of 100 gives
		/// 0.25; an initial health of 0 gives NaN or infinity.
		/// </summary>
		public float GetNormalizedHealth()
		{
			return _currentHealth / _initialHealth;
		}
	}
}
