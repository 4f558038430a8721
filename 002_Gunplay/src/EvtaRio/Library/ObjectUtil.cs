/*
 * Static helpers for Unity scene objects: finding GameObjects by tag, exact name, relative path or
 * name substring, destroying children, switching camera culling layers, setting layers and shadow
 * flags across a hierarchy, rebinding shaders by name, changing transforms at a path, and loading
 * a texture from disk. Most path-based helpers begin with Transform.Find on the given root. When
 * the path is missing they do nothing, or return null or false. No state is kept between calls.
 * Several methods build on others: the layer-name overloads turn a name into a bit mask and
 * forward to the mask versions, and ResetAllShader collects renderers and passes each array to
 * ShaderFind.
 */
using System;
using System.Collections.Generic;

using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Security.Cryptography;

namespace EvtaRio.Library
{
    using Type = System.Type;

    public class ObjectUtil
    {
        public ObjectUtil()
        {
        }

        //===============================================================

        //-----------------------------------------

        public static GameObject FindGameObject(string tagName, string objectName)
        {
            // Only objects with this tag are searched. FindGameObjectsWithTag skips inactive
            // objects and throws if the tag is not defined. The first object whose name matches
            // exactly is returned, or null if none does.
            GameObject[] objs = GameObject.FindGameObjectsWithTag(tagName);
            foreach (GameObject o in objs)
            {
                if (o.name == objectName)
                {
                    return o;
                }
            }
            return null;
        }

        //-----------------------------------------

        public static GameObject FindGameObject(GameObject root, string objectName)
        {
            // Transform.Find accepts a slash-separated path below root, such as "Body/Head", and
            // never tests root's own name.
            Transform child = root.transform.Find(objectName);
            if (null == child)
            {
                return null;
            }
            return child.gameObject;
        }

        //-----------------------------------------

        public static GameObject FindGameObjectDepthChild(GameObject root, string objectName)
        {
            // Depth-first pre-order search that tests root before any child. Example: root A has
            // children B and D, where B has a child C named X and D is also named X; C is returned
            // because B's subtree is searched before D.
            if (root.name == objectName)
            {
                return root;
            }
            for (int i = 0; i < root.transform.childCount; ++i)
            {
                Transform child = root.transform.GetChild(i);
                GameObject r = FindGameObjectDepthChild(child.gameObject, objectName);
                if (null != r)
                {
                    return r;
                }
            }
            return null;
        }

        //-----------------------------------------

        public static GameObject FindNamelessGameObject(GameObject root, string objectName)
        {
            for (int i = 0; i < root.transform.childCount; ++i)
            {
                Transform child = root.transform.GetChild(i);
                if (null == child)
                {
                    continue;
                }
                // Substring match: a child named "Enemy_01" matches "Enemy". An empty objectName
                // matches every child because IndexOf of an empty string is 0. Only direct
                // children are examined, and the first match in sibling order wins.
                if (child.name.IndexOf(objectName) == -1)
                {
                    continue;
                }
                return child.gameObject;
            }
            return null;
        }

        //-----------------------------------------

        public static List<GameObject> FindNamelessGameObjects(GameObject root, string objectName)
        {
            // Uses the same direct-children substring test as FindNamelessGameObject but collects
            // every match in sibling order. The list is empty, not null, when nothing matches.
            List<GameObject> vRet = new List<GameObject>();

            for (int i = 0; i < root.transform.childCount; ++i)
            {
                Transform child = root.transform.GetChild(i);
                if (null == child)
                {
                    continue;
                }
                if (child.name.IndexOf(objectName) == -1)
                {
                    continue;
                }
                vRet.Add(child.gameObject);
            }

            return vRet;
        }

        //-----------------------------------------

        public static GameObject FindNamelessGameObject(GameObject root, string path, string objectName)
        {
            // The path narrows the search to one node first; if that node does not exist, null is
            // returned without scanning anything.
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                return FindNamelessGameObject(child.gameObject, objectName);
            }
            return null;
        }

        //-----------------------------------------

        public static void FindNamelessGameObjectsDepthChild(GameObject root, string objectName, ref List<GameObject> listFound)
        {
            for (int i = 0; i < root.transform.childCount; ++i)
            {
                Transform child = root.transform.GetChild(i);
                if (null == child)
                {
                    continue;
                }

                // Each child's subtree is searched before the child itself is tested, so
                // descendants land in listFound ahead of their parent. Example: a child "GunA"
                // with a child "GunA_Barrel", searched for "Gun", appends GunA_Barrel and then
                // GunA. root itself is never tested. listFound is only appended to, so a list
                // reused across calls accumulates results.
                if (child.transform.childCount > 0)
                {
                    ObjectUtil.FindNamelessGameObjectsDepthChild(child.gameObject, objectName, ref listFound);
                }

                if (child.name.IndexOf(objectName) == -1)
                {
                    continue;
                }
                listFound.Add(child.gameObject);
            }
        }

        //-----------------------------------------

        public static T[] FindObjectsOfType<T>()
        {
            System.Object[] objs = GameObject.FindObjectsOfType(typeof(T));

            T[] iObjs = objs as T[];

            return iObjs;
        }

        //-----------------------------------------

        // 注意该函数会直接销毁所有子物件
        public static void DestroyAllChieldsObject(Transform root)
        {
            if (null == root)
            {
                return;
            }
            int count = root.childCount;
            if (count == 0)
            {
                return;
            }

            // Children are copied into an array before any is removed. Detaching a child shifts
            // the indices GetChild returns, so removing while indexing root directly would skip
            // every other child.
            GameObject[] childobjs = new GameObject[count];
            int i = 0;
            for (; i < count; i++)
            {
                childobjs[i] = root.GetChild(i).gameObject;
                childobjs[i].SetActive(false); // 先隐藏, 不渲染
            }

            for (i = 0; i < count; i++)
            {
                // Detaching first takes the child out of root's child list at once, and
                // DestroyImmediate removes it in this frame rather than at the end of the frame as
                // Destroy would.
                childobjs[i].transform.parent = null;
                GameObject.DestroyImmediate(childobjs[i]);
                childobjs[i] = null;
            }
        }

        //-----------------------------------------

        public static T FindComponent<T>(GameObject root, string name) where T : UnityEngine.Component
        {
            // Returns null both when the path is missing and when that node has no component of
            // type T; root itself is not checked.
            Transform child = root.transform.Find(name);
            if (null == child)
            {
                return null;
            }
            return child.gameObject.GetComponent(typeof(T)) as T;
        }

        //-----------------------------------------

        public static T GetComponent<T>(GameObject root, string Path) where T : MonoBehaviour
        {
            // Unlike FindComponent, a null root is accepted and gives null; T is limited to
            // MonoBehaviour scripts.
            T ret = null;
            if (null != root)
            {
                Transform t = root.transform.Find(Path);
                if (null != t)
                {
                    ret = t.gameObject.GetComponent<T>();
                }
            }
            return ret;
        }

        //-----------------------------------------

        public static T AddComponent<T>(GameObject root, string Path) where T : MonoBehaviour
        {
            // A new T is added on every call, even if the node already has one. A null root or a
            // missing path adds nothing and returns null.
            T ret = null;
            if (null != root)
            {
                Transform t = root.transform.Find(Path);
                if (null != t)
                {
                    ret = t.gameObject.AddComponent<T>();
                }
            }
            return ret;
        }

        //-----------------------------------------

        public static void EnableNode(GameObject root, string path, bool enable)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                // SetActive changes only the node's own flag; the node still stays hidden while
                // any ancestor is inactive.
                child.gameObject.SetActive(enable);
            }
        }

        //-----------------------------------------

        public static bool IsNodeEnable(GameObject root, string path)
        {
            Transform child = root.transform.Find(path);
            if (null == child)
            {
                return false;
            }
            // activeSelf reports the node's own flag, so this can be true while an inactive
            // ancestor hides the node. A missing path gives false.
            return child.gameObject.activeSelf;
        }

        //-----------------------------------------
        public static void LayerCullingShow(Camera cam, int layerMask)
        {
            // cullingMask is a 32-bit set of layer bits. OR-ing adds the given layers and leaves
            // the rest alone: 0b0011 | 0b0100 gives 0b0111.
            cam.cullingMask |= layerMask;
        }

        //-----------------------------------------
        public static void LayerCullingShow(Camera cam, string layer)
        {
            // LayerMask.NameToLayer returns -1 for an unknown name, and C# keeps only the low five
            // bits of the shift count, so 1 << -1 becomes 1 << 31.
            LayerCullingShow(cam, 1 << LayerMask.NameToLayer(layer));
        }

        //-----------------------------------------
        public static void LayerCullingHide(Camera cam, int layerMask)
        {
            // AND-ing with the complement clears only the given bits: 0b0111 & ~0b0100 gives
            // 0b0011.
            cam.cullingMask &= ~layerMask;
        }

        //-----------------------------------------
        public static bool LayerCullingIncludes(Camera cam, int layerMask)
        {
            // True when any bit of layerMask is present, so a mask of several layers counts as
            // included if just one of them is rendered.
            return (cam.cullingMask & layerMask) > 0;
        }

        //-----------------------------------------
        public static void LayerCullingToggle(Camera cam, int layerMask, bool isOn)
        {
            // The mask changes only when the requested state differs from what
            // LayerCullingIncludes reports.
            bool isIncluded = LayerCullingIncludes(cam, layerMask);
            if (isOn && !isIncluded)
            {
                LayerCullingShow(cam, layerMask);
            }
            else if (!isOn && isIncluded)
            {
                LayerCullingHide(cam, layerMask);
            }
        }

        //-----------------------------------
        public static void LayerCullingToggle(Camera cam, string layer, bool isOn)
        {
            LayerCullingToggle(cam, 1 << LayerMask.NameToLayer(layer), isOn);
        }

        //-----------------------------------------
        public static void SetLayerRecursively(GameObject root, string layerName)
        {
            int layerSet = LayerMask.NameToLayer(layerName);

            root.layer = layerSet;
            // The parameterless GetComponentsInChildren returns root's own Transform and those of
            // active descendants only, so inactive descendants keep their old layer.
            Transform[] rt = root.GetComponentsInChildren<Transform>();
            {
                int count = rt.Length;
                for (int i = 0; i < count; i++)
                {
                    rt[i].gameObject.layer = layerSet;
                }
            }
        }

        //-----------------------------------------
        public static void ResetAllShader(GameObject root)
        {
            // skipped on mobile platforms
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return;
            }

            if (null == root)
            {
                return;
            }
            // Each array goes to ShaderFind, which looks up every material's shader by name with
            // Shader.Find and assigns the shader of that name available to the running player.
            Renderer[] arr = root.GetComponentsInChildren<Renderer>();
            ShaderFind(arr);

            MeshRenderer[] arrMesh = root.GetComponentsInChildren<MeshRenderer>();
            ShaderFind(arrMesh);

            LineRenderer[] arrLine = root.GetComponentsInChildren<LineRenderer>();
            ShaderFind(arrLine);

            TrailRenderer[] arrTrail = root.GetComponentsInChildren<TrailRenderer>();
            ShaderFind(arrTrail);

            SkinnedMeshRenderer[] arrSkin = root.GetComponentsInChildren<SkinnedMeshRenderer>();
            ShaderFind(arrSkin);

        }

        //---------------------------------------------
        public static void ShaderFind<TRenderer>(TRenderer[] arRenders)
        {
            for (int i = 0; i < arRenders.Length; ++i)
            {
                Renderer r = arRenders[i] as Renderer;

                // Reading material or materials gives this renderer its own material instances,
                // while sharedMaterial and sharedMaterials are the assets other renderers also
                // use, so both kinds are rebound. Null materials and materials without a shader
                // are skipped.
                if (null != r.material && null != r.material.shader)
                {
                    r.material.shader = Shader.Find(r.material.shader.name);
                }

                if (r.materials.Length > 0)
                {
                    // The array holds references to the Material objects, so setting shader on
                    // mats[j] changes those materials without assigning the array back.
                    Material[] mats = r.materials;
                    for (int j = 0; j < mats.Length; ++j)
                    {
                        if (null == mats[j])
                        {
                            continue;
                        }
                        if (null == mats[j].shader)
                        {
                            continue;
                        }
                        mats[j].shader = Shader.Find(mats[j].shader.name);
                    }
                }

                if (null != r.sharedMaterial && null != r.sharedMaterial.shader)
                {
                    r.sharedMaterial.shader = Shader.Find(r.sharedMaterial.shader.name);
                }

                if (r.sharedMaterials.Length > 0)
                {
                    Material[] mats = r.sharedMaterials;
                    for (int j = 0; j < mats.Length; ++j)
                    {
                        if (null == mats[j])
                        {
                            continue;
                        }
                        if (null == mats[j].shader)
                        {
                            continue;
                        }
                        mats[j].shader = Shader.Find(mats[j].shader.name);
                    }
                }
            }
        }

        //-----------------------------------------
        public static void SetScale(GameObject root, string path, Vector3 scale)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                child.localScale = scale;
            }
        }

        //-----------------------------------------
        public static void SetScaleX(GameObject root, string path, float x)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                // localScale is a Vector3 returned by a property, so one axis cannot be assigned
                // in place; the vector is rebuilt with the other two axes kept.
                child.localScale = new Vector3(x, child.localScale.y, child.localScale.z);
            }
        }

        //-----------------------------------------
        public static void SetScaleY(GameObject root, string path, float y)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                child.localScale = new Vector3(child.localScale.x, y, child.localScale.z);
            }
        }

        //-----------------------------------------
        public static void SetScaleZ(GameObject root, string path, float z)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                child.localScale = new Vector3(child.localScale.x, child.localScale.y, z);
            }
        }

        //-----------------------------------------
        public static void SetPosition(GameObject root, string path, Vector3 position)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                child.localPosition = position;
            }
        }

        //======================================
        public static void EnableRender(GameObject gameObject, bool bEnable)
        {
            // Switches every Renderer on the object and its active descendants. The GameObjects
            // themselves stay active.
            Renderer[] components = gameObject.GetComponentsInChildren<Renderer>();
            foreach (var component in components)
            {
                component.enabled = bEnable;
            }
        }

        //======================================
        public static Texture2D LoadTexture2D(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            byte[] pngbytes = File.ReadAllBytes(path);

            // The 1x1 size is a placeholder; LoadImage replaces the size and pixels with the
            // decoded PNG or JPG data. A missing file gives null. Undecodable bytes also give
            // null, and the placeholder texture is destroyed first so none is left behind.
            Texture2D texture = new Texture2D(1, 1);
            bool bLoaded = ImageConversion.LoadImage(texture, pngbytes);
            if (!bLoaded)
            {
                UnityEngine.Object.DestroyImmediate(texture);
            }
            return bLoaded ? texture : null;
        }

        //======================================
        public static void SetTextMesh(GameObject root, string path, string str)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                TextMesh textMesh = child.gameObject.GetComponent<TextMesh>();
                if (null != textMesh)
                {
                    textMesh.text = str;
                }
            }
        }

        //===================================================

        public static void DisableShadow(GameObject root)
        {
            // Turns off both casting and receiving shadows on each Renderer of root and its active
            // descendants.
            Renderer[] rends = root.transform.GetComponentsInChildren<Renderer>();

            for (int i = 0; i < rends.Length; ++i)
            {
                rends[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                rends[i].receiveShadows = false;
            }
        }
    }
    
}
