// Stand-in for UnityEngine.UI's Selectable, Button, Toggle and Slider: components holding their
// state (interactable, isOn, value within minValue..maxValue). Button.onClick is a UnityEvent that
// the game or a test invokes; Toggle and Slider raise onValueChanged when their value changes.
using System;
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
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        private bool isOnValue;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get { return isOnValue; }
            set
            {
                if (isOnValue == value)
                {
                    return;
                }
                isOnValue = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float minValueValue;
        private float maxValueValue = 1f;
        private float valueValue;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue
        {
            get { return minValueValue; }
            set
            {
                minValueValue = value;
                this.value = valueValue;
            }
        }

        public float maxValue
        {
            get { return maxValueValue; }
            set
            {
                maxValueValue = value;
                this.value = valueValue;
            }
        }

        // Kept within minValue..maxValue.
        public float value
        {
            get { return valueValue; }
            set
            {
                float clamped = Mathf.Clamp(value, minValueValue, maxValueValue);
                if (clamped == valueValue)
                {
                    return;
                }
                valueValue = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }
}
