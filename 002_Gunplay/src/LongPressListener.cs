/*
 * Reports whether an element is held, counting either a pointer press on it or its assigned key,
 * which Update polls each frame through the input adaptor.
 */
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.EventSystems;

public class LongPressListener : MonoBehaviour , IPointerDownHandler, IPointerUpHandler
{
    private bool isImagePressed;
    private KeyCode ButtonCode;
    private bool IsButtonPressed;
    public bool IsPressed
    {
        get { return isImagePressed || IsButtonPressed; }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isImagePressed = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isImagePressed = false;
    }
    /// <summary>
    /// Until this is called the key code keeps its default, KeyCode.None.
    /// </summary>
    public void SetButtonCode(KeyCode pButtonCode)
    {
        ButtonCode = pButtonCode;
    }
    void Update()
    {
        IsButtonPressed = InputAdaptor.Instance.GetKey(ButtonCode);
    }
}
