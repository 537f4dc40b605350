/*
 * Lobby camera states numbered 0 to 4; Movable is 0 and therefore the default.
 */
using UnityEngine;

namespace Assets.Scripts.Project.View.Lobby
{
    public enum CameraState
    {
        Movable,
        Moving,
        Blocked,
        LookingMap,
        LookingMission
    }
}
