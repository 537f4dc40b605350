// Stand-in for UnityEngine.Behaviour: a component that can be enabled or disabled; changing
// `enabled` on an active object runs OnEnable / OnDisable.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (enabledValue == value)
                {
                    return;
                }
                enabledValue = value;
                if (gameObjectRef != null && !gameObjectRef.isTemplate)
                {
                    Engine.RefreshComponent(this);
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && gameObjectRef != null && gameObjectRef.activeInHierarchy; }
        }
    }
}
