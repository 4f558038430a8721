/*
 * Maps a world point to canvas coordinates centred on the canvas: viewport (0.75,0.5) on a
 * 1920x1080 sizeDelta gives (480,0), and z is dropped.
 */
using EvtaRio.Library;
using UnityEngine;

public class TransformUtility
{
    //===========================================================

    public static Vector3 GetCanvasAnchor(Vector3 pWorldPosition, Camera pWorldCamera, RectTransform pCanvasRect)
    {
        Vector3 _viewPortPos = pWorldCamera.WorldToViewportPoint(pWorldPosition);
        _viewPortPos = new Vector3(_viewPortPos.x * pCanvasRect.sizeDelta.x - pCanvasRect.sizeDelta.x * 0.5f, _viewPortPos.y * pCanvasRect.sizeDelta.y - pCanvasRect.sizeDelta.y * 0.5f, 0f);
        return _viewPortPos;
    }

}
