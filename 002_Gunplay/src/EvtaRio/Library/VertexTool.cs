/*
 * Counts the vertices of an object and all its descendants by adding up the mesh of every
 * MeshFilter and SkinnedMeshRenderer found.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class VertexTool
    {
        public static int GetVertex(GameObject gobj)
        {
            int count = 0;
            VertexCount(ref count, gobj.transform);
            return count;
        }
        private static void VertexCount(ref int total, Transform trans)
        {
            MeshFilter meshFilter = trans.GetComponent<MeshFilter>();
            if (meshFilter != null)
            {
                // Reading sharedMesh rather than mesh avoids Unity giving this filter its own mesh
                // instance.
                total += meshFilter.sharedMesh != null ? meshFilter.sharedMesh.vertexCount : 0;
            }

            SkinnedMeshRenderer skinnedMeshRenderer = trans.GetComponent<SkinnedMeshRenderer>();
            if (skinnedMeshRenderer != null) 
            {
                total += skinnedMeshRenderer.sharedMesh.vertexCount;
            }

            // Inactive children are included too.
            foreach (Transform child in trans)
            {
                VertexCount(ref total, child);
            }
        }
    }
}
