/*
 * A camera rig that follows the average position of every transform in TargetList, turns about the
 * vertical axis toward the cursor, and widens or narrows the child camera's field of view to keep
 * all targets in frame. Start raises the rig 12 units above its normal height and tilts the camera
 * to 70 degrees. The first physics step where the list does not hold exactly one target drops the
 * rig, tweens the tilt to 45 degrees and then sets SensorActive. Each FixedUpdate runs Move,
 * Rotate and Zoom in that order. Move refreshes m_DesiredPosition and shiftVector, and Rotate and
 * Zoom then read both.
 */
using System.Collections.Generic;
using Assets.Scripts.Project.Config;
using DG.Tweening;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Assets.Scripts.Project.Entity.Level
{
    public class LevelCamera : EventView
    {
        /// <summary>
        /// Transforms whose mean position the rig tracks; LevelCameraMediator fills it with the
        /// cursor and, when there is one, the captain, and the list's count decides the rig's
        /// height and damping.
        /// </summary>
        public List<Transform> TargetList;
        public GameObject background;

        // all camera moves are smoothed by this amount
        public float m_DampTime = 0.8f;
        // this controls the size of the edge region that will cause the camera to trigger its movement when the targets are nearby
        public float m_ScreenEdgeBuffer = 25f;

        /// <summary>
        /// Mean of the target positions, rebuilt by FindAveragePosition on every Move;
        /// FindRequiredSize later overwrites its y with the camera height.
        /// </summary>
        private Vector3 m_DesiredPosition;
        /// <summary>
        /// Horizontal offset from the camera to the point where its forward ray meets the
        /// CameraPlane layer; it is subtracted in Move and reused as the reference direction in
        /// FindRequiredRotation.
        /// </summary>
        private Vector3 shiftVector;
        private Vector3 m_MoveVelocity;
        /// <summary>
        /// Separate SmoothDamp velocity for the background, so its smoothing does not disturb the
        /// rig's own velocity in m_MoveVelocity.
        /// </summary>
        private Vector3 m_MoveVelocity2;
        private float m_ZoomSpeed;
        /// <summary>
        /// Target field of view in degrees, recomputed from scratch by FindRequiredSize on every
        /// Zoom.
        /// </summary>
        public float size = 40;
        private float m_RotVelocity;
        private RaycastHit[] hits;
        private RaycastHit hit;
        public Camera cam;
        public float y;
        /// <summary>
        /// True until the first step that does not have exactly one target, which starts the
        /// one-time tilt tween.
        /// </summary>
        private bool intro = true;
        private Vector3 _camHeight;
        /// <summary>
        /// Static handle to the first Camera found under this rig in Start.
        /// </summary>
        public static Camera main;
        
        public Transform Cursor;
        public Transform SensorR;
        public Transform SensorL;
        /// <summary>
        /// Set only when the intro tilt tween finishes; CheckSensors does nothing before then.
        /// </summary>
        private bool SensorActive;
        
        private float angleDif;
        /// <summary>
        /// Yaw in degrees, kept in the range 0 to 360, that Rotate eases toward.
        /// </summary>
        private float camRot;

        // Use this for initialization
        protected override void Start()
        {
            base.Start();
            m_DesiredPosition = transform.position;
            m_DesiredPosition.y = 0;
            _camHeight = new Vector3(0, y, 0);
            main = GetComponentInChildren<Camera>();
            // Starts the rig at y + 12, the same height FixedUpdate uses while only one target
            // exists, so there is no jump on the first frames.
            transform.position += new Vector3(0, y + 12, 0);
            cam.transform.localEulerAngles = new Vector3(70, 0, 0);
            cam.DOShakePosition(2, 3, 10);
            // Clearing the flag means FindRequiredRotation reacts only to cursor moves made after
            // Start.
            Cursor.hasChanged = false;
        }

        [UsedImplicitly]
        private void FixedUpdate()
        {
            // One target (for example just the cursor before a captain exists) keeps the rig
            // raised and slows its damping to 2.1 seconds.
            if (TargetList.Count == 1)
            {
                _camHeight = new Vector3(0, y + 12, 0);
                m_DampTime = 2.1f;
            }
            else if (intro)
            {
                m_DampTime = 0.8f;
                _camHeight = new Vector3(0, y, 0);
                intro = false;
                // Runs only once because intro is cleared just above; SensorActive turns on when
                // the 2-second tilt completes.
                cam.transform.DOLocalRotate(new Vector3(45, 0, 0), 2).SetEase(Ease.Linear).OnComplete(() =>
                {
                    SensorActive = true;
                });
            }
            else
            {
                _camHeight = new Vector3(0, y, 0);
            }
            Move();
            Rotate();
            // With two or more touches the zoom is not updated, so the field of view stays where
            // it is.
            if (Input.touchCount > 1) return;
            Zoom();
        }

        private void Move(bool soft = true)
        {
            FindAveragePosition();
            // Moving the rig back by the shift puts the averaged point where the camera looks.
            // Example: the forward ray hits 30 units ahead on z, giving shift (0,0,30); an average
            // at (10,0,50) places the rig over (10,0,20).
            Vector3 targetCenter = m_DesiredPosition - FindShiftVector();
            if (soft)
            {
                transform.position = Vector3.SmoothDamp(transform.position, targetCenter + _camHeight, ref m_MoveVelocity, m_DampTime);
                // The background follows the unshifted average, one unit above it, with its own
                // velocity.
                background.transform.position = Vector3.SmoothDamp(background.transform.position, m_DesiredPosition + new Vector3(0, 1, 0), ref m_MoveVelocity2, m_DampTime);
            }
            else
            {
                transform.position = targetCenter + _camHeight;
                background.transform.position = m_DesiredPosition + new Vector3(0, 1, 0);
            }
            // Camera.main's transform is copied to the rig position after each move.
            Camera.main.transform.position = transform.position;
        }

        private void Rotate()
        {
            FindRequiredRotation();
            // Eases only the yaw, with a fixed 2.5-second smoothing; pitch and roll of the rig are
            // forced to zero.
            transform.eulerAngles = new Vector3(0, Mathf.SmoothDampAngle(transform.eulerAngles.y, camRot, ref m_RotVelocity, 2.5f), 0);
        }
        void Zoom()
        {
            FindRequiredSize();
            cam.fieldOfView = Mathf.SmoothDamp(cam.fieldOfView, size, ref m_ZoomSpeed, m_DampTime);
        }

        void FindAveragePosition()
        {
            // With an empty list the average stays at the origin and m_DesiredPosition becomes
            // zero.
            Vector3 averagePos = new Vector3();
            int numTargets = 0;

            for (int i = 0; i < TargetList.Count; i++)
            {
                averagePos += TargetList[i].transform.position;
                numTargets++;
            }

            if (numTargets > 0)
                averagePos /= numTargets;

            // Scene-view debug line from the camera to the average; it does not affect the result.
            Debug.DrawRay(cam.transform.position, averagePos - cam.transform.position, Color.red);

            m_DesiredPosition = averagePos;
        }

        private Vector3 FindShiftVector()
        {
            // Casts a 200-unit ray along the camera's view and tests only colliders on the
            // CameraPlane layer.
            if (Physics.Raycast(cam.transform.position, cam.transform.forward, out hit, 200, LayerMask.GetMask("CameraPlane")))
            {
                shiftVector = new Vector3(hit.point.x - cam.transform.position.x, 0, hit.point.z - cam.transform.position.z);
            }
            else
            {
                // On a miss there is no shift, so the rig is centred directly over the average.
                shiftVector = Vector3.zero;
            }
            Debug.DrawRay(hit.point, -shiftVector, Color.green);
            return shiftVector;
        }

        void FindRequiredSize()
        {
            // Lifts the desired point to camera height before converting it to camera space, so
            // only screen-plane offsets are compared.
            m_DesiredPosition.y = cam.transform.position.y;
            Vector3 desiredLocalPos = cam.transform.InverseTransformPoint(m_DesiredPosition);

            size = 0f;

            for (int i = 0; i < TargetList.Count; i++)
            {
                Vector3 targetLocalPos = cam.transform.InverseTransformPoint(TargetList[i].position);
                Vector3 desiredPosToTarget = targetLocalPos - desiredLocalPos;
                // Keeps the largest vertical offset and the largest horizontal offset divided by
                // aspect. Example: aspect 1.8, offsets y=10 and x=36 give max(10, 20) = 20; adding
                // the 25 buffer gives 45, which is then clamped to the GameConstant range.
                size = Mathf.Max(size, Mathf.Abs(desiredPosToTarget.y));
                size = Mathf.Max(size, Mathf.Abs(desiredPosToTarget.x) / cam.aspect);
            }

            size += m_ScreenEdgeBuffer;
            size = Mathf.Clamp(size, GameConstant.CameraMinFov, GameConstant.CameraMaxFov);
        }

        void FindRequiredRotation()
        {
            // Recomputes only with more than one target, and only after the cursor transform has
            // changed since the last check.
            if (TargetList.Count > 1 && Cursor.hasChanged)
            {
                Cursor.hasChanged = false;
                posV = Cursor.position - m_DesiredPosition;
                // The y of the cross product is the sine of the turn from the cursor direction to
                // the view direction. A cursor straight ahead or straight behind gives 0. A cursor
                // 90 degrees to the right gives -1, which adds 90 degrees of yaw. Example: yaw 30
                // gives (30 + 90 + 360) % 360 = 120. Adding 360 keeps the value positive before
                // the modulo, so yaw 10 with +1 gives 280.
                angleDif = Vector3.Cross(posV.normalized, shiftVector.normalized).y;
                camRot = (transform.eulerAngles.y - 90 * angleDif + 360) % 360;
            }
        }

        private Vector3 posV = Vector3.zero;

        /// <summary>
        /// After the intro, casts from each side sensor toward the desired point and rotates the
        /// rig 5 degrees over one second away from whichever side hits an object named "Terrain".
        /// </summary>
        void CheckSensors()
        {
            if (!SensorActive)
                return;
            Debug.DrawRay(SensorR.position, m_DesiredPosition - SensorR.position, Color.yellow);
            Debug.DrawRay(SensorL.position, m_DesiredPosition - SensorL.position, Color.yellow);

            if (Physics.Raycast(SensorR.position, m_DesiredPosition - SensorR.position, out hit, 200, LayerMask.GetMask("CameraPlane", "Ground")) && hit.collider.gameObject.name == "Terrain")
            {
                transform.DORotate(new Vector3(0, 5, 0), 1, RotateMode.WorldAxisAdd);
            }
            if (Physics.Raycast(SensorL.position, m_DesiredPosition - SensorL.position, out hit, 200, LayerMask.GetMask("CameraPlane", "Ground")) && hit.collider.gameObject.name == "Terrain")
            {
                transform.DORotate(new Vector3(0, -5, 0), 1, RotateMode.WorldAxisAdd);
            }
        }

        /// <summary>
        /// Repeats the intro shake: 2 seconds, strength 3, vibrato 10, applied to the camera's
        /// local position rather than to the rig.
        /// </summary>
        public void Shake()
        {
            cam.DOShakePosition(2, 3, 10);
        }
    }
}
