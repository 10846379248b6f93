/*
 * Relays UI pointer down and up events on this object to the PointerDown and PointerUp events, so
 * other scripts can listen without implementing the handler interfaces; Active shows or hides the
 * whole GameObject.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace UnityStandardAssets.CrossPlatformInput
{
    public class TouchArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {


        public int ID;
        [HideInInspector] public Image Image;

        GameObject go;


        private void Awake()
        {
            Image = GetComponent<Image>();
        }


        public void Active(bool state)
        {
            gameObject.SetActive(state);
        }



        public event Action<PointerEventData> PointerDown;
        public event Action<PointerEventData> PointerUp;



        public void OnPointerDown(PointerEventData data)
        {
            // Raised only when a listener is attached, passing the same pointer data along.
            if (PointerDown != null)
            {
                PointerDown(data);
            }
        }


        public void OnPointerUp(PointerEventData data)
        {
            if (PointerUp != null)
            {
                PointerUp(data);
            }
        }
    }
}
