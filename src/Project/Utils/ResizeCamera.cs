/*
 * Sizes an orthographic camera to a fixed design resolution and stores the derived half-width and
 * the screen aspect in GameConstant. It places the view's top edge at y 0 and, at the design
 * aspect, its left edge at x 0. It runs on Awake and on the editor's Reset.
 */
using UnityEngine;
using Assets.Scripts.Project.Config;

namespace Assets.Scripts.Project.Utils
{
	[RequireComponent(typeof(Camera))]
	public class ResizeCamera : MonoBehaviour
	{
		//***** INSPECTOR FIELD ***** //
		public float DesignAspectHeight = 1920f;
		public float DesignAspectWidth = 1080f;
		public float Ppu = 32f;
		public float PpuScale = 1f;
		public GameObject[] AlignList;
		private float _designAspect;
		private Camera _cam;

		//***** UNITY METHODS ***** //

		public void Awake()
		{
			Resize();
		}

		//***** PUBLIC METHODS ***** //

		public void Resize()
		{
			_cam = GetComponent<Camera>();
			_designAspect = DesignAspectHeight / DesignAspectWidth;
			// Half the design height in world units: 1920 / (1 × 32) × 0.5 = 30.
			_cam.orthographicSize = (DesignAspectHeight / (PpuScale * Ppu)) * 0.5f;
			// Half the design width: 30 / (1920/1080) = 16.875, the same as 1080 / 32 / 2.
			GameConstant.SceneWidth = _cam.orthographicSize / _designAspect;
			GameConstant.AspectRatio = (float)Screen.width / Screen.height;

			// At the design aspect the view then spans x 0 to 2×SceneWidth and y 0 down to
			// -2×orthographicSize.
			transform.position = new Vector3(GameConstant.SceneWidth, -_cam.orthographicSize, transform.position.z);

			foreach (var obj in AlignList)
			{
				// Centres each listed object horizontally on the camera, keeping its y and z.
				obj.transform.position = new Vector3(GameConstant.SceneWidth, obj.transform.position.y, obj.transform.position.z);
			}
		}
		public void Reset()
		{
			Resize();
		}
	}
}
