/*
 * Forwards pointer click, up, enter and exit as events, and raises onDown from Update only while
 * the pointer is both pressed and over the element.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace CynoFen
{
    public class TouchButtonUI : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public bool downEventIsLoop = false;
        public UnityEvent onClick;
        public UnityEvent onDown;
        public UnityEvent onUp;
        public UnityEvent onEnter;
        public UnityEvent onExit;

        private bool isDown = false;
        private bool isEnter = false;

        private void Update()
        {
            if (isDown && isEnter)
            {
                onDown.Invoke();
                // Without looping, isDown clears after the first fire, so onDown runs once per
                // press; with looping it runs every frame. If the pointer leaves while held,
                // firing pauses until it returns.
                isDown = downEventIsLoop;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            onClick.Invoke();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            isDown = true;

        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isDown = false;
            onUp.Invoke();
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            isEnter = true;
            onEnter.Invoke();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            isEnter = false;
            onExit.Invoke();
        }


    }
}
