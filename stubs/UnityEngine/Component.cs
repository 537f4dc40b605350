// Stand-in for UnityEngine.Component: something attached to a GameObject; its name, tag and
// GetComponent* calls forward to that GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectRef;
        internal bool awoken;
        internal bool started;
        internal bool enableState;

        public GameObject gameObject
        {
            get { return gameObjectRef; }
        }

        public Transform transform
        {
            get { return gameObjectRef?.transform; }
        }

        internal override string GetObjectName()
        {
            return gameObjectRef != null ? gameObjectRef.name : base.GetObjectName();
        }

        internal override void SetObjectName(string value)
        {
            if (gameObjectRef != null)
            {
                gameObjectRef.name = value;
            }
            else
            {
                base.SetObjectName(value);
            }
        }

        public string tag
        {
            get { return gameObjectRef.tag; }
            set { gameObjectRef.tag = value; }
        }

        /// <summary>
        /// Any string is compared as it is here, while Unity reports an error when the tag is not
        /// defined.
        /// </summary>
        public bool CompareTag(string tag)
        {
            return gameObjectRef.tag == tag;
        }

        public T GetComponent<T>()
        {
            return gameObjectRef.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return gameObjectRef.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObjectRef.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObjectRef.GetComponentsInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return gameObjectRef.GetComponentInParent<T>();
        }
    }
}
