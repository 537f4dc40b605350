// Stand-in for UnityEngine.MonoBehaviour: the base of game scripts, with coroutines run by the
// stand-in engine loop (Engine.Step). Unity messages (Awake, Start, Update...) are found by name.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            if (gameObjectRef == null || !gameObjectRef.activeInHierarchy || gameObjectRef.isTemplate)
            {
                Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutines.Stop(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutines.Stop(this, routine);
        }
    }
}
