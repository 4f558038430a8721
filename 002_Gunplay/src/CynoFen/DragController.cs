/*
 * Moves a UI element so it follows the pointer during a drag, and raises separate events for the
 * press, each drag step and the release, which listeners can hook without subclassing.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CynoFen
{
    public class DragController : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
    {
        protected Camera mainUICamera;

        public UnityEvent onDown = new UnityEvent();
        public UnityEvent onDrag = new UnityEvent();
        public UnityEvent onUp = new UnityEvent();

        public RectTransform rectTransform { get; set; }

        protected Vector3 MousePosition
        {
            get
            {
                if (mainUICamera == null)
                {
                    return Input.mousePosition;
                }
                Vector3 mouse = mainUICamera.ScreenToWorldPoint(Input.mousePosition);
                return mouse;
            }
        }

        // Use this for initialization
        protected void Start()
        {
            rectTransform = GetComponent<RectTransform>();
            // A Screen Space Overlay canvas has no world camera, so screen coordinates are used
            // directly; for other canvases without one, the main camera is used instead.
            Canvas canvas = transform.root.GetComponent<Canvas>();
            bool overlay = canvas.renderMode == RenderMode.ScreenSpaceOverlay;
            mainUICamera = overlay ? null : canvas.worldCamera;
            if (mainUICamera == null && !overlay)
            {
                mainUICamera = Camera.main;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            onDown.Invoke();
        }


        public void OnDrag(PointerEventData eventData)
        {
            var mouse = MousePosition;
            // The pivot jumps to the pointer's world position, so the offset from where the
            // element was grabbed is not kept; z stays as it was to keep the element's depth.
            rectTransform.position = new Vector3(mouse.x, mouse.y, rectTransform.position.z);
            onDrag.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            onUp.Invoke();
        }
    }
}
