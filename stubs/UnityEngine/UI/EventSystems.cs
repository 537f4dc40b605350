// Stand-in for UnityEngine.EventSystems: UIBehaviour, the EventSystem (current, RaycastAll),
// pointer event data, raycast results and the drag / pointer-down handler interfaces.
// RaycastAll gives one result for each enabled raycast-target Graphic under a Canvas whose
// rectangle holds the pointer position (the game only counts them). No input module runs: pointer
// events reach handlers only when a caller invokes them.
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
        public BaseEventData(EventSystem eventSystem)
        {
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
                    raycastResults.Add(new RaycastResult());
                }
            }
        }
    }
}
