// Stand-in for UnityEngine.Transform: position, rotation and scale in a parent/child hierarchy.
// World values compose through the parents (world = parent world x local); children keep their
// order (sibling index), and a Transform enumerates its children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionValue = Vector3.zero;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        internal Transform()
        {
        }

        // Hands the hierarchy and local values over when a RectTransform replaces this Transform.
        internal virtual void MoveStateTo(Transform other)
        {
            other.localPositionValue = localPositionValue;
            other.localRotationValue = localRotationValue;
            other.localScaleValue = localScaleValue;
            other.parentTransform = parentTransform;
            if (parentTransform != null)
            {
                parentTransform.children[parentTransform.children.IndexOf(this)] = other;
            }
            other.children.AddRange(children);
            foreach (Transform child in children)
            {
                child.parentTransform = other;
            }
            children.Clear();
            parentTransform = null;
        }

        internal void CopyLocalFrom(Transform source)
        {
            localPositionValue = source.localPositionValue;
            localRotationValue = source.localRotationValue;
            localScaleValue = source.localScaleValue;
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: '" + name + "' cannot become a child of its own child.");
                    return;
                }
            }
            bool wasActive = gameObjectRef.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            parentTransform?.children.Remove(this);
            if (p == null)
            {
                parentTransform = null;
            }
            else
            {
                parentTransform = p;
                p.children.Add(this);
                if (!gameObjectRef.isTemplate)
                {
                    SetScene(p.root.gameObjectRef.sceneData);
                }
            }
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
                localScaleValue = new Vector3(Divide(worldScale.x, parentScale.x), Divide(worldScale.y, parentScale.y), Divide(worldScale.z, parentScale.z));
            }
            MarkChanged();
            if (!gameObjectRef.isTemplate && wasActive != gameObjectRef.activeInHierarchy)
            {
                Engine.RefreshActivation(gameObjectRef);
            }
        }

        private void SetScene(SceneManagement.SceneData scene)
        {
            gameObjectRef.sceneData = scene;
            foreach (Transform child in children)
            {
                child.SetScene(scene);
            }
        }

        private static float Divide(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.parentTransform != null)
                {
                    t = t.parentTransform;
                }
                return t;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index outside 0 to childCount - 1 throws the List's ArgumentOutOfRangeException
            // in this stub, while Unity throws a UnityException saying the child is out of bounds.
            return children[index];
        }

        // A path of child names separated by '/', searched among children at each step.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0 || part == ".")
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            // Enumeration runs over a copy taken at this call, so children added or removed inside
            // the loop are not seen; Unity's enumerator reads each child by index as it advances.
            return new List<Transform>(children).GetEnumerator();
        }

        public int GetSiblingIndex()
        {
            return parentTransform == null ? Engine.RootIndex(gameObjectRef) : parentTransform.children.IndexOf(this);
        }

        // ---- local and world values ----

        // Set whenever this transform or one above it moves, turns, scales or changes parent.
        public bool hasChanged { get; set; } = true;

        private void MarkChanged()
        {
            hasChanged = true;
            foreach (Transform child in children)
            {
                child.MarkChanged();
            }
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set
            {
                localPositionValue = value;
                MarkChanged();
            }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set
            {
                localRotationValue = value.normalized;
                MarkChanged();
            }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set
            {
                localScaleValue = value;
                MarkChanged();
            }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            // The scales are multiplied axis by axis and rotation is ignored, so under a rotated,
            // non-uniformly scaled parent this can differ from Unity, which derives lossyScale
            // from the world matrix.
            get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(localRotationValue) * (inParent - localPositionValue);
            return new Vector3(Divide(v.x, localScaleValue.x), Divide(v.y, localScaleValue.y), Divide(v.z, localScaleValue.z));
        }

        public void Rotate(Vector3 axis, float angle)
        {
            localRotation = localRotationValue * Quaternion.AngleAxis(angle, axis);
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }
    }
}
