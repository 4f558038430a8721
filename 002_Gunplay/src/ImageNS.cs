/*
 * Image that disables itself in Awake when hideForNS is set, and otherwise enables itself.
 */
using UnityEngine;using UnityEngine.UI;

public class ImageNS : Image
{
    
    [HideInInspector]
    public bool hideForNS;

    void Awake()
    {
        if (hideForNS) {
            enabled = false;
        } else {
            enabled = true;
        }
    }
}
