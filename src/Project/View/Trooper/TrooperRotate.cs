/*
 * Spins the Trooper object about its up axis from touch input. A touch that begins on a collider
 * tagged "Trooper" within 100 units turns drag mode on until the touch ends; while dragging, each
 * frame turns the model by the change in the horizontal mouse axis and records the direction. In
 * other touch phases, the speed in _fDifX decays and keeps turning the model in the last
 * direction.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using Assets.Scripts.Project.Events;

namespace Assets.Scripts.Project.View.Trooper
{
	public class TrooperRotate : EventView
	{
		public GameObject Trooper;
		public GameObject PlayerDetailsPanel;

		private Quaternion _startTransform;
		private float _fLastX;
		private float _fDifX = 0f;
		public float FSteps = 0f;
		private bool _moveActive =false;
		private int _direction = 1;

		public void TrooperRotationReset()
		{
			this.Trooper.transform.rotation = _startTransform;

		}

		void Update()
		{

			if (Input.touchCount == 0) {
				return;
			}


			// A stationary finger zeroes the speed before the coasting step below, so the model
			// stops.
			if (Input.touches [0].phase == TouchPhase.Stationary) {
				_fDifX = 0;
			}

			if (Input.touches [0].phase == TouchPhase.Ended) {
				_moveActive = false;
			} else if(Input.touches [0].phase == TouchPhase.Began){
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
				if (Physics.Raycast (ray, out hit, 100)) {
					if (hit.transform.tag == "Trooper") {
						_moveActive = true;
					}
				}
			} else {
				// Above 5 the speed falls by 1.05 per frame, between 0.5 and 5 by 0.05, and below
				// 0.5 it rises by 0.05; for example 7 becomes 5.95, and the value settles near
				// 0.5, under the 0.6 threshold where turning stops.
				if (_fDifX > 5) {
					_fDifX--;
				}
				if (_fDifX > 0.5f) {
					_fDifX -= 0.05f;
				}
				if (_fDifX < 0.5f) {
					_fDifX += 0.05f;
				}

				if (_fDifX > 0.6f) {
					this.Trooper.transform.Rotate (Vector3.up, _fDifX * _direction);
				}
			}

			if (_moveActive) {
				_fDifX = Mathf.Abs (_fLastX - Input.GetAxis ("Mouse X"));
				if (_fLastX < Input.GetAxis ("Mouse X")) {
					_direction = -1;
					this.Trooper.transform.Rotate (Vector3.up, -_fDifX);
				}
				if (_fLastX > Input.GetAxis ("Mouse X")) {
					_direction = 1;
					this.Trooper.transform.Rotate (Vector3.up, _fDifX);
				}
				_fLastX = -Input.GetAxis ("Mouse X");
			}
		}
	}
}
