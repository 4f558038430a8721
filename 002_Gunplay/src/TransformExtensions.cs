/*
 * Transform helpers: find a bone by name anywhere below, parent a model with a clean local
 * transform, set one coordinate, and list the children whose names contain a text.
 */
using System.Collections.Generic;
using EvtaRio.Library;
using UnityEngine;

public static class TransformExtensions
{
    public static Transform FindBone(this Transform pRoot, string pBoneName)
    {
        return CharService.GetTransform(pRoot, pBoneName);
    }

    public static void SetParentAndInitialize(this Transform pChild, Transform pParent)
    {
        pChild.SetParent(pParent, false);
        pChild.localPosition = Vector3.zero;
        pChild.localRotation = Quaternion.identity;
        pChild.localScale = Vector3.one;
    }

    public static void SetLocalPosition_Z(this Transform pTransform, float pZ)
    {
        Vector3 position = pTransform.localPosition;
        position.z = pZ;
        pTransform.localPosition = position;
    }

    public static void SetPosition_Z(this Transform pTransform, float pZ)
    {
        Vector3 position = pTransform.position;
        position.z = pZ;
        pTransform.position = position;
    }

    public static List<GameObject> FindNamelessGameObjects(this GameObject pRoot, string pObjectName)
    {
        return ObjectUtil.FindNamelessGameObjects(pRoot, pObjectName);
    }
}
