// Stand-in for UnityEngine.UI's Selectable, Button, Toggle and Slider: components holding their
// state (interactable, isOn, value within Unity's default range 0..1); Button.onClick is a
// UnityEvent that a test invokes to press the button; Slider.DragTo moves a slider.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        private float valueValue;

        // Kept within 0..1.
        public float value
        {
            get { return valueValue; }
            set { valueValue = Mathf.Clamp01(value); }
        }

        // Stand-in only: a player's drag to that percentage of the range, as the example taps it.
        public void DragTo(int percent)
        {
            value = percent / 100f;
        }
    }
}
