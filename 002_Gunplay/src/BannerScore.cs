/*
 * OnPlayEnd destroys the parent GameObject, which removes this object along with it.
 */
using UnityEngine;
using Gunplay.UI;
using EvtaRio.Library;

public class BannerScore : MonoBehaviour
{
    public void OnPlayEnd()
    {
        Destroy(gameObject.transform.parent.gameObject);
    }
}
