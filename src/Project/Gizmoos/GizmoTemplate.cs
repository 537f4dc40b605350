using JetBrains.Annotations;
using UnityEngine;

namespace Assets.Scripts.Project.Gizmoos
{
    /// <summary>
    /// Editor-only gizmo: a yellow line 60 units along the local right axis.
    /// </summary>
    public class GizmoTemplate : MonoBehaviour
    {
        [UsedImplicitly]
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawLine(transform.position, transform.position + transform.right * 60);
        }
    }
}
