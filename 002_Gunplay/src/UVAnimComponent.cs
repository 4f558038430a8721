/*
 * Scrolls the renderer's main texture offset by scrollSpeed units per second since startup.
 */
using UnityEngine;

public class UVAnimComponent : MonoBehaviour
{
    public Vector2 scrollSpeed;
    Renderer rend;
    void Start()
    {
        rend = this.GetComponent<Renderer>();
    }

    void Update()
    {
        Vector2 offset = Time.time * scrollSpeed;
        rend.material.SetTextureOffset("_MainTex", offset);
    }
}
