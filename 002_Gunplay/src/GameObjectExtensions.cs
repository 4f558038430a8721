/*
 * Small GameObject helpers: set a layer on an object and every descendant, inactive ones included,
 * and move an object first or last among its siblings.
 */
using UnityEngine;

public static class GameObjectExtensions
{
    public static void SetLayerRecursively(this GameObject gobj, int layer)
    {
        gobj.layer = layer;

        foreach (Transform transChild in gobj.transform)
        {
            SetLayerRecursively(transChild.gameObject, layer);
        }
    }

    public static void SetAsFirstSibling(this GameObject gobj)
    {
        gobj.transform.SetAsFirstSibling();
    }

    public static void SetAsLastSibling(this GameObject gobj)
    {
        gobj.transform.SetAsLastSibling();
    }
}
