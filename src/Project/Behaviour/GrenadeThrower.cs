/*
 * Spawns a grenade from GunPoint toward a target. When GunPoint is unset it only logs a warning.
 */
using UnityEngine;
using Assets.Scripts.Project.Entity.Gun;

namespace Assets.Scripts.Project.Behaviour
{
    public class GrenadeThrower : MonoBehaviour
    {
        public Transform GunPoint;

        public void Throw(Vector3 target)
        {
            if (GunPoint == null)
            {
                Debug.LogWarning("Gun point not set for GrenadeThrower.");
                return;
            }

            Grenade.Get(GunPoint, target);
        }
    }
}
