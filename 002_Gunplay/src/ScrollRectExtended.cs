using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScrollRectExtended : MonoBehaviour
{
    public ScrollRect ScrollRect;

    public void OnDrag2(PointerEventData eventData)
    {
        ScrollRect.OnDrag(eventData);
        ScrollRect.verticalNormalizedPosition -= eventData.delta.y;
    }
}
