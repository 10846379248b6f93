// Part of the plain stand-in of the Unity engine API: the UI controls (Selectable, Button, Slider, ScrollRect).
// A host or a test clicks a Button through onClick and moves a Slider by setting its value.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        Image target;

        /// <summary>The image the control tints; the Image beside it unless set, as the editor sets it.</summary>
        public Image image
        {
            get { if (target == null) target = GetComponent<Image>(); return target; }
            set { target = value; }
        }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float current;
        SliderEvent changed = new SliderEvent();

        public SliderEvent onValueChanged { get { return changed; } set { changed = value; } }

        /// <summary>Kept between 0 and 1; a change runs onValueChanged.</summary>
        public virtual float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (current == v) return;
                current = v;
                changed.Invoke(v);
            }
        }
    }

    public class ScrollRect : UIBehaviour { }
}
