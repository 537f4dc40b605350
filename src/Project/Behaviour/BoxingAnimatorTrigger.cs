/*
 * Passes a HitBox call on to the LobbyTrooperView on the parent transform; the parent must have
 * that component.
 */
using Assets.Scripts.Project.View.Lobby;
using UnityEngine;

namespace Assets.Scripts.Project.Behaviour
{
    public class BoxingAnimatorTrigger : MonoBehaviour
    {
        public void HitBox()
        {
            transform.parent.GetComponent<LobbyTrooperView>().HitBox();
        }
    }
}
