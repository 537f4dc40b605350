// Stand-in for UnityEngine.EventSystems: UIBehaviour, the EventSystem (current, RaycastAll),
// pointer event data, raycast results and the drag / pointer-down handler interfaces.
// RaycastAll hits the enabled raycast-target Graphics under a Canvas whose rectangle holds the
// pointer position, topmost first. No input module runs: pointer events reach handlers only
// when a caller invokes them.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnEnable()
        {
        }

        protected virtual void OnDisable()
        {
        }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        private readonly EventSystem eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            this.eventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public float distance;
        public int index;
        public Vector3 worldPosition;
        public Vector2 screenPosition;

        public bool isValid
        {
            get { return gameObject != null; }
        }
    }

    public class EventSystem : UIBehaviour
    {
        // Enabled event systems, the current one first.
        private static readonly List<EventSystem> systems = new List<EventSystem>();

        static EventSystem()
        {
            Engine.Resetting += () => systems.Clear();
        }

        public static EventSystem current
        {
            get { return systems.Count > 0 ? systems[0] : null; }
            set
            {
                if (value != null && systems.Remove(value))
                {
                    systems.Insert(0, value);
                }
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            systems.Add(this);
        }

        protected override void OnDisable()
        {
            systems.Remove(this);
            base.OnDisable();
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<KeyValuePair<List<int>, Graphic>> hits = new List<KeyValuePair<List<int>, Graphic>>();
            foreach (Graphic graphic in Graphic.Enabled())
            {
                if (graphic == null || !graphic.raycastTarget || !graphic.IsActive())
                {
                    continue;
                }
                Canvas canvas = graphic.GetComponentInParent<Canvas>();
                if (canvas == null || !canvas.isActiveAndEnabled)
                {
                    continue;
                }
                if (RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, eventData.position, canvas.worldCamera))
                {
                    hits.Add(new KeyValuePair<List<int>, Graphic>(DrawOrder(graphic.transform), graphic));
                }
            }
            // Later siblings draw over earlier ones and children over parents: topmost first.
            hits.Sort((a, b) => CompareDrawOrder(b.Key, a.Key));
            for (int i = 0; i < hits.Count; i++)
            {
                Graphic graphic = hits[i].Value;
                raycastResults.Add(new RaycastResult
                {
                    gameObject = graphic.gameObject,
                    distance = 0f,
                    index = i,
                    worldPosition = graphic.transform.position,
                    screenPosition = eventData.position
                });
            }
        }

        private static List<int> DrawOrder(Transform t)
        {
            List<int> path = new List<int>();
            for (Transform at = t; at != null; at = at.parent)
            {
                path.Insert(0, at.GetSiblingIndex());
            }
            return path;
        }

        private static int CompareDrawOrder(List<int> a, List<int> b)
        {
            for (int i = 0; i < a.Count && i < b.Count; i++)
            {
                if (a[i] != b[i])
                {
                    return a[i].CompareTo(b[i]);
                }
            }
            return a.Count.CompareTo(b.Count);
        }
    }
}
