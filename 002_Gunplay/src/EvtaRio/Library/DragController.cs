/*
 * Lets a UI element be dragged by the pointer and re-raises each pointer and drag event as a
 * UnityEvent. Awake works out the screen size in root-canvas units and the camera to use.
 * OnPointerDown records the gap between pointer and element, and OnDrag moves the element so that
 * gap stays fixed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace EvtaRio.Library
{
    public class DragController : MonoBehaviour, IPointerDownHandler,IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler 
    {
        public UnityEvent onDown = new UnityEvent();
        public UnityEvent onDrag = new UnityEvent();
        public UnityEvent onUp = new UnityEvent();
        public UnityEvent onBeginDrag = new UnityEvent();
        public UnityEvent onEndDrag = new UnityEvent();

        protected Camera mainUICamera;

        protected float screenWidth;
        protected float screenHeight;

        private float offsetX;
        private float offsetY;

        public RectTransform rectTransform { get; set; }

        protected Vector3 MousePosition
        {
            get
            {
                // Viewport coordinates run from 0 to 1; after centring and scaling, with canvas
                // height 720 on a 1920x1080 screen, the right edge maps to x 640 and the centre to
                // 0.
                Vector3 mousePosition = mainUICamera.ScreenToViewportPoint(Input.mousePosition);
                //get the pivot to the center
                mousePosition -= new Vector3(0.5f, 0.5f, 0);
                //set it up to the canvas scale
                mousePosition.x *= screenWidth;
                mousePosition.y *= screenHeight;
                return mousePosition;
            }
        }

        protected void Awake()
        {
            // The scale from pixels to canvas units is taken from height only: root height 720
            // over 1080 pixels gives 0.667, so screenWidth is 1280 and screenHeight is 720.
            float scaleXY = transform.root.GetComponent<RectTransform>().sizeDelta.y / Screen.height;
            screenWidth = Screen.width * scaleXY;
            screenHeight = Screen.height * scaleXY;
            rectTransform = GetComponent<RectTransform>();
            mainUICamera = transform.root.GetComponent<Canvas>().worldCamera;
            if (mainUICamera == null)
            {
                mainUICamera = Camera.main;
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            Vector3 mousePosition = MousePosition; 
            // Storing the offset keeps the grabbed point under the pointer, so the element does
            // not jump to centre on the pointer when the drag starts.
            offsetX = mousePosition.x - rectTransform.anchoredPosition3D.x;
            offsetY = mousePosition.y - rectTransform.anchoredPosition3D.y;
            onDown.Invoke();
        }

        public void OnDrag(PointerEventData eventData)
        {
            Vector3 mousePosition = MousePosition;
            float newX = mousePosition.x - offsetX;
            float newY = mousePosition.y - offsetY;
            rectTransform.anchoredPosition3D = new Vector3(newX, newY, rectTransform.anchoredPosition3D.z);
            onDrag.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            onUp.Invoke();
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            onBeginDrag.Invoke();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            onEndDrag.Invoke();
        }
    }
}
