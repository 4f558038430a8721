/*
 * Forwards a drag to a ScrollRect and also moves its vertical normalized position by the drag's
 * vertical delta, scaled to the scrollable height.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectExtended : MonoBehaviour
{
    public ScrollRect ScrollRect;

    public void OnDrag2(PointerEventData eventData)
    {
        ScrollRect.OnDrag(eventData);
        RectTransform view = ScrollRect.viewport != null ? ScrollRect.viewport : (RectTransform)ScrollRect.transform;
        // Example: content 1000 and view 400 give 600 scrollable, so a delta.y of 60 lowers the
        // position by 0.1. When content fits the view, no extra move is made, which avoids
        // dividing by zero or a negative value.
        float scrollable = ScrollRect.content.rect.height - view.rect.height;
        if (scrollable > 0f)
            ScrollRect.verticalNormalizedPosition -= eventData.delta.y / scrollable;
    }
}
