/*
 * Adds up the vertex counts of MeshFilter and SkinnedMeshRenderer meshes across an object and all
 * its descendants. Inactive descendants are included, because iterating a Transform visits every
 * direct child.
 */
using UnityEngine;

public class VertexTool
{
    //-----------------------------------------
    public static int GetVertex(GameObject gobj)
    {
        int vc = 0;
        VertexCount(ref vc, gobj.transform);
        return vc;
    }

    //-----------------------------------------
    private static void VertexCount(ref int total, Transform trans)
    {
        MeshFilter mf = trans.GetComponent<MeshFilter>();
        if (mf != null && mf.sharedMesh != null)
        {
            // Shared meshes are read, so counting creates no mesh instances.
            total += mf.sharedMesh.vertexCount;
        }
        SkinnedMeshRenderer smr = trans.GetComponent<SkinnedMeshRenderer>();
        if (smr != null)
        {
            total += smr.sharedMesh.vertexCount;
        }

        foreach (Transform child in trans)
        {
            VertexCount(ref total, child);
        }
    }
}
