// Part of the plain stand-in of the Unity engine API: the UI controls (Selectable, Button, Slider, ScrollRect).
// A host or a test clicks a Button with OnPointerClick and moves a Slider by setting its value.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        Graphic target;

        public bool interactable { get; set; } = true;

        /// <summary>The graphic the control tints; the Graphic beside it unless set, as the editor sets it.</summary>
        public Graphic targetGraphic
        {
            get { if (target == null) target = GetComponent<Graphic>(); return target; }
            set { target = value; }
        }

        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual bool IsInteractable() { return interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }

        /// <summary>Runs onClick when the button is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) clicked.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float current;
        SliderEvent changed = new SliderEvent();

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1f;
        public bool wholeNumbers { get; set; }

        public SliderEvent onValueChanged { get { return changed; } set { changed = value; } }

        /// <summary>Kept between minValue and maxValue; a change runs onValueChanged.</summary>
        public virtual float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(value, Mathf.Min(minValue, maxValue), Mathf.Max(minValue, maxValue));
                if (wholeNumbers) v = Mathf.Round(v);
                if (current == v) return;
                current = v;
                changed.Invoke(v);
            }
        }

        public float normalizedValue
        {
            get { return Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value); }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }
    }

    public class ScrollRect : UIBehaviour { }
}
