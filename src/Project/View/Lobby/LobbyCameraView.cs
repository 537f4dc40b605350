/*
 * Drives the lobby camera as a small state machine kept in CurrentState. A press records the touch
 * point and time, dragging slides ObjectToFollow sideways within the border limits, and MoveCam
 * eases the camera toward it each frame while the state is Moving. A release within 150 ms
 * raycasts the tapped object and, by its tag, shows trooper info, starts the trip to the mission
 * table, or dispatches team-screen events. MapToMission, GoToMap and MapToLobby tween the camera
 * and its look target over 1.5 s, and their completion callbacks set the next state.
 */
using System;
using Assets.Scripts.Project.Model.Team;
using Assets.Scripts.Project.Model.View;
using Assets.Scripts.Project.View.Team;
using Assets.Scripts.Project.View.TopBar;
using DG.Tweening;
using strange.extensions.dispatcher.api;
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.View.Lobby
{
	public class LobbyCameraView : ModelView
	{
		public float LeftBorderLimit;
		public float RightBorderLimit;
		public CameraState _currentState;
		public Transform ObjectToFollow;
		public Transform ObjectToLook;
		public Transform MissionTable;
		public Marker MapMarker;

		/// <summary>
		/// Viewport x runs 0 to 1 across the screen, so a full-width drag moves the follow target 8
		/// world units.
		/// </summary>
		private float dragSpeed = 8f;
		/// <summary>
		/// Lerp factor per second: at 60 fps MoveCam closes about 8 × 0.0167 ≈ 13% of the remaining
		/// gap each frame.
		/// </summary>
		private float MovementSpeed = 8f;

		private Vector3 _mouseOrigin;
		private Camera _currentCamera;
		private RaycastHit _hit;
		private Ray _ray;

		private PlayerTrooperVo _currentVo;

		private float _interpolation;
		private Vector3 _pos;
		private Vector3 _lookPos;
		public Vector3 HoverPosition;
		private DateTime _touchTime;

		public CameraState CurrentState
		{
			get => _currentState;
			set { _currentState = value; }
		}

		[UsedImplicitlyAttribute]
		protected override void Start()
		{
			base.Start();

			CurrentState = CameraState.Moving;
			_currentCamera = GetComponent<Camera>();

			// Copied once so MapToLobby can restore the look target's original height and depth.
			_lookPos = new Vector3(ObjectToLook.position.x, ObjectToLook.position.y, ObjectToLook.position.z);

			MoveCam();
		}

		[UsedImplicitlyAttribute]
		void Update()
		{
			if (_currentState == CameraState.Moving)
			{
				// Arrival is judged on x only, the axis dragging changes; within 0.01 the glide
				// ends and the camera becomes Movable.
				if (Mathf.Abs(transform.position.x - ObjectToFollow.position.x) < 0.01f)
					CurrentState = CameraState.Movable;
			}

			if (Input.GetMouseButtonDown(0))
			{
				// Pinning the follow target to the camera stops any remaining glide, so a new drag
				// starts from where the camera is.
				if (_currentState == CameraState.Moving)
					ObjectToFollow.position = transform.position;

				_mouseOrigin = _currentCamera.ScreenToViewportPoint(Input.mousePosition);
				_ray = _currentCamera.ScreenPointToRay(Input.mousePosition);
				
				_touchTime = DateTime.Now;
			}
			else if (Input.GetMouseButton(0))
			{
				if (CurrentState == CameraState.Movable || CurrentState == CameraState.Moving)
				{
					if (_currentState == CameraState.Movable)
						CurrentState = CameraState.Moving;

					// Delta from the previous frame's point, after which the origin moves on, so
					// each frame applies only new movement; a 0.1 rightward move shifts the target
					// 0.8 units left.
					Vector3 pos = _currentCamera.ScreenToViewportPoint(Input.mousePosition) - _mouseOrigin;
					_mouseOrigin = _currentCamera.ScreenToViewportPoint(Input.mousePosition);

					ObjectToFollow.position -= new Vector3(pos.x * dragSpeed, 0, 0);
					CheckBorders();
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				TimeSpan timeSpan = DateTime.Now.Subtract(_touchTime);
				// Long presses count as drags and Blocked ignores taps; the early return skips the
				// final MoveCam, so it is called here.
				if (timeSpan.TotalMilliseconds > 150 || _currentState == CameraState.Blocked)
				{
					MoveCam();
					return;
				}
				
				_ray = _currentCamera.ScreenPointToRay(Input.mousePosition);
				
				// Only colliders within 100 units count; the hit is kept in _hit because
				// ClickTrooper reads it.
				if (Physics.Raycast(_ray, out _hit, 100f))
				{
					if (_hit.transform.tag == "Trooper")
					{
						if (CurrentState == CameraState.Movable || CurrentState == CameraState.Moving)
						{
							if (timeSpan.TotalMilliseconds < 200)
							{
								ClickTrooper();
							}
						}
					}
					else if (_hit.transform.tag == "MissionTable" && (CurrentState == CameraState.Movable || CurrentState == CameraState.Moving))
					{
						CurrentState = CameraState.LookingMap;
						// Stores the current lobby spot so MapToLobby can tween back to it.
						ObjectToFollow.position = transform.position;
						MapMarker.Close();
						// An empty array asks the model to show no top bar elements.
						model.ChangeTopBar(new TopBarElements[0]);
						GoToMap();
					}
					else if (_hit.transform.tag == "MissionTable" && _currentState == CameraState.LookingMission)
					{
						GoToMap();
						dispatcher.Dispatch(LobbyCameraEvent.CloseSelectTeamScreenElements);
					}
					else if (_hit.transform.tag == "MissionTrooper" && _currentState == CameraState.LookingMission)
					{
						// Sends the trooper's screen position along with its view and data.
						dispatcher.Dispatch(LobbyCameraEvent.ClickedTrooper, new TeamTrooperVo
						{
							ClickedPosition = RectTransformUtility.WorldToScreenPoint(_currentCamera, _hit.transform.position),
							TrooperView = _hit.transform.gameObject.GetComponent<TeamTrooperView>(),
							TrooperVo = _hit.transform.gameObject.GetComponent<TeamTrooperView>().Vo
						});
						
					}
				}
			}

			MoveCam();
		}

		/// <summary>
		/// Reads the trooper behind the last raycast hit, announces it, then blocks the camera and
		/// freezes its follow target so the lobby stays still.
		/// </summary>
		private void ClickTrooper()
		{
			_currentVo = _hit.transform.gameObject.GetComponent<LobbyTrooperView>().Vo;
			dispatcher.Dispatch(LobbyCameraEvent.ClickedTrooperInfo, _currentVo);
			CurrentState = CameraState.Blocked;
			ObjectToFollow.position = transform.position;
		}

		private void MoveCam()
		{
			if (_currentState == CameraState.Moving)
			{
				_interpolation = MovementSpeed * Time.deltaTime;

				_pos = transform.position;

				_pos.y = Mathf.Lerp(transform.position.y, ObjectToFollow.position.y, _interpolation);
				_pos.x = Mathf.Lerp(transform.position.x, ObjectToFollow.position.x, _interpolation);

				transform.position = _pos;

				// Keeps the look target at 2.5 times the camera's x, so the view swings wider than
				// it travels: camera x 2 looks toward x 5.
				ObjectToLook.position = new Vector3(_pos.x*2.5f, ObjectToLook.position.y, ObjectToLook.position.z);
			}

			// Runs in every state so the camera keeps facing the look target while tweens move
			// either of them.
			gameObject.transform.LookAt(ObjectToLook);
		}

		private void CheckBorders()
		{
			// Clamps the follow target's local x into [LeftBorderLimit, RightBorderLimit] and
			// keeps y and z.
			Vector3 pos = ObjectToFollow.localPosition;

			if (pos.x > RightBorderLimit)
				ObjectToFollow.localPosition = new Vector3(RightBorderLimit, pos.y, pos.z);
			if (pos.x < LeftBorderLimit)
				ObjectToFollow.localPosition = new Vector3(LeftBorderLimit, pos.y, pos.z);
		}

		public void MapToMission()
		{
			// LookingMission is set only when the 1.5 s tween ends, so taps during it still see
			// the previous state.
			transform.DOMove(MissionTable.position + new Vector3(0, 1, -11.5f), 1.5f).SetEase(Ease.InOutQuad).OnComplete(MissionArrived);
			
			ObjectToLook.DOMove(MissionTable.position + new Vector3(0, 1, 1), 1.5f).SetEase(Ease.InOutQuad);
		}

		public void MissionArrived()
		{
			CurrentState = CameraState.LookingMission;
			dispatcher.Dispatch(LobbyCameraEvent.MissionScreen);
		}

		public void GoToMap()
		{
			dispatcher.Dispatch(LobbyCameraEvent.ClearTopBar);
			// The camera rises above and in front of the table and looks almost at its centre;
			// MapArrived runs when it lands.
			transform.DOMove(MissionTable.position + new Vector3(0, 3.5f, -2f), 1.5f).SetEase(Ease.InOutQuad).OnComplete(MapArrived);
			
			ObjectToLook.DOMove(MissionTable.position + new Vector3(0, 0, -0.1f), 1.5f).SetEase(Ease.InOutQuad);
		}
		
		public void MapArrived()
		{
			CurrentState = CameraState.LookingMap;
			dispatcher.Dispatch(LobbyCameraEvent.MapScreen);
		}

		public void MapToLobby()
		{
			// Blocked for the whole return tween, so taps and drags are ignored until LobbyArrived
			// sets Movable.
			CurrentState = CameraState.Blocked;
			
			MapMarker.Open();

			transform.DOMove(ObjectToFollow.position, 1.5f).SetEase(Ease.InOutQuad).OnComplete(LobbyArrived);

			// Uses the last position computed in MoveCam with the same 2.5 ratio, plus the
			// original look height and depth from Start.
			ObjectToLook.DOMove(new Vector3(_pos.x*2.5f, _lookPos.y, _lookPos.z), 1.5f).SetEase(Ease.InOutQuad);
		}

		public void LobbyArrived()
		{
			CurrentState = CameraState.Movable;
		}
	}
}
