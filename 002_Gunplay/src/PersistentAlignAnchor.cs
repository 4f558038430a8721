/*
 * Keeps a UI element over a point of the 3D world every frame: an anchor transform (a head anchor)
 * or a fixed position, plus an offset. The point is seen through the given camera (the main camera
 * when none) and placed at the same spot of the element's parent rect. With scaling on, the element
 * shrinks and grows with the point's distance, keeping its size at the distance first seen.
 */
using UnityEngine;

public class PersistentAlignAnchor : MonoBehaviour
{
    private Transform Anchor;
    private Vector3 AnchorPosition;
    private Vector3 Offset;
    private Camera WorldCamera;
    private bool EnableScale;
    private Vector3 OriginalScale;
    private float ScaleDistance;

    public void SetAnchor(Transform pAnchor, Camera pCamera = null, bool pEnableScale = false)
    {
        Anchor = pAnchor;
        SetCamera(pCamera, pEnableScale);
    }

    public void SetAnchor(Vector3 pPosition, Camera pCamera = null, bool pEnableScale = false)
    {
        Anchor = null;
        AnchorPosition = pPosition;
        SetCamera(pCamera, pEnableScale);
    }

    public void SetOffset(Vector3 pOffset)
    {
        Offset = pOffset;
    }

    private void SetCamera(Camera pCamera, bool pEnableScale)
    {
        WorldCamera = pCamera;
        EnableScale = pEnableScale;
        OriginalScale = transform.localScale;
        ScaleDistance = 0f;
        LateUpdate();
    }

    private void LateUpdate()
    {
        Camera worldCamera = WorldCamera != null ? WorldCamera : Camera.main;
        RectTransform parent = transform.parent as RectTransform;
        if (worldCamera == null || parent == null)
        {
            return;
        }

        Vector3 worldPosition = (Anchor != null ? Anchor.position : AnchorPosition) + Offset;
        Vector3 viewportPosition = worldCamera.WorldToViewportPoint(worldPosition);
        Rect rect = parent.rect;
        transform.localPosition = new Vector3(rect.xMin + viewportPosition.x * rect.width, rect.yMin + viewportPosition.y * rect.height, 0f);

        if (EnableScale && viewportPosition.z > 0f)
        {
            if (ScaleDistance <= 0f)
            {
                ScaleDistance = viewportPosition.z;
            }
            transform.localScale = OriginalScale * (ScaleDistance / viewportPosition.z);
        }
    }
}
