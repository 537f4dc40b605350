/*
 * Draws an editor gizmo arrow one unit long along the object's forward axis. Two head strokes of
 * ArrowHeadLength are drawn at the tip, angled ArrowHeadAngle degrees to either side of the
 * backward direction.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Gizmoos
{
    public class ArrowGizmo : MonoBehaviour
    {
        public float ArrowHeadLength = 0.25f;
        public float ArrowHeadAngle = 20.0f;
        public Color Color = Color.red;

        [UsedImplicitly]
        private void OnDrawGizmos()
        {
            Gizmos.color = Color;
            Gizmos.DrawRay(transform.position, transform.forward);
            // Turning by 180 plus or minus the head angle points each stroke back toward the base;
            // with 20 degrees the strokes sit at 200 and 160 degrees.
            Vector3 right = Quaternion.LookRotation(transform.forward) * Quaternion.Euler(0, 180 + ArrowHeadAngle, 0) * new Vector3(0, 0, 1);
            Vector3 left = Quaternion.LookRotation(transform.forward) * Quaternion.Euler(0, 180 - ArrowHeadAngle, 0) * new Vector3(0, 0, 1);
            Gizmos.DrawRay(transform.position + transform.forward, right * ArrowHeadLength);
            Gizmos.DrawRay(transform.position + transform.forward, left * ArrowHeadLength);
        }
    }
}
