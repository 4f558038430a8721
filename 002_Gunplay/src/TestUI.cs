/*
 * Each frame, keeps this UI element over a world object by converting its screen position into a
 * pixel offset from the screen centre.
 */
using UnityEngine;
using EvtaRio.Library;

public class TestUI : MonoBehaviour
{
    public GameObject posObj;
    public Camera camera;
    public Camera uiCamera;
    private RectTransform rt;

    public int index;
    public Vector3 offset;
    // Use this for initialization
    void Start()
    {
        rt = GetComponent<RectTransform>();
        transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 screenPos = camera.WorldToScreenPoint(posObj.transform.position);
        Vector3 uiPos = uiCamera.ScreenToViewportPoint(screenPos);

        // Viewport values run from 0 to 1, so centring and scaling by screen size make an object
        // at screen centre yield (0, 0).
        uiPos.x -= 0.5f;
        uiPos.y -= 0.5f;

        uiPos.x *= Screen.width;
        uiPos.y *= Screen.height;

        rt.anchoredPosition3D = uiPos;

    }
}
