/*
 * Helpers for uGUI objects. They reparent a RectTransform while keeping its local layout values,
 * and read or write Text, InputField and Image content at a path under a root. They also get or
 * set a local position measured from the centre of the parent rectangle. The path helpers use
 * Transform.Find and quietly skip the change, or return null or an empty string, when the node or
 * component is missing. SetLocalPosition and GetLocalPosition apply opposite pivot corrections, so
 * a value written by one reads back unchanged through the other.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using UnityEngine.EventSystems;

namespace EvtaRio.Library
{
    using Type = System.Type;

    public class UGuiUtil
    {
        public UGuiUtil()
        {
        }

        //===============================================================

        //-----------------------------------------

        public static void SetGameObjectParent(GameObject parent, GameObject child)
        {
            // child must have a RectTransform. Its position, scale and anchors are saved first,
            // and the anchors are pinned to the centre during SetParent. SetParent by default
            // recalculates local values to keep the world position, so every saved value is then
            // reapplied. The child keeps its old local layout under the new parent instead of its
            // old world placement.
            UnityEngine.RectTransform recttransform = child.GetComponent<UnityEngine.RectTransform>();
            Vector3 localPos = recttransform.localPosition;
            Vector3 localscale = recttransform.localScale;
            Vector2 localanchorMax = recttransform.anchorMax;
            Vector2 localanchorMin = recttransform.anchorMin;

            recttransform.anchorMax = new Vector2(0.5f, 0.5f);
            recttransform.anchorMin = new Vector2(0.5f, 0.5f);

            child.transform.SetParent(parent.transform);
            recttransform.localPosition = localPos;
            recttransform.localScale = localscale;
            recttransform.anchorMax = localanchorMax;
            recttransform.anchorMin = localanchorMin;
        }

        //-----------------------------------------

        public static void SetText(Text root, string text)
        {
            // A null Text is ignored instead of throwing.
            if (null == root)
            {
                return;
            }

            root.text = text;
        }

        //-----------------------------------------

        public static void SetText(GameObject root, string path, string str)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                Text text = child.gameObject.GetComponent<Text>();
                if (null != text)
                {
                    text.text = str;
                }
            }
        }

        //-----------------------------------------

        public static void SetTextColor(GameObject root, string path, string str, Color color)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                Text text = child.gameObject.GetComponent<Text>();
                if (null != text)
                {
                    text.text = str;
                    text.color = color;
                }
            }
        }

        //-----------------------------------------

        public static Text GetText(GameObject root, string path)
        {
            Transform child = root.transform.Find(path);
            if (null == child)
            {
                return null;
            }
            return child.gameObject.GetComponent<Text>();
        }

        //-----------------------------------------

        public static string GetTextString(GameObject root, string path)
        {
            Transform child = root.transform.Find(path);
            if (null == child)
            {
                // An empty string, not null, is returned when either the node or its Text is
                // missing, so a missing label reads the same as an empty one.
                return string.Empty;
            }
            Text text = child.gameObject.GetComponent<Text>();
            if (null == text)
            {
                return string.Empty;
            }
            return text.text;
        }

        public static void SetInputFieldText(GameObject root, string path, string str)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                InputField textInput = child.gameObject.GetComponent<InputField>();
                if (null != textInput)
                {
                    textInput.text = str;
                }
            }
        }
        //-----------------------------------------

        public static void SetSprite(GameObject root, string path, Sprite sprite)
        {
            Transform child = root.transform.Find(path);
            if (null != child)
            {
                UnityEngine.UI.Image image = child.gameObject.GetComponent<Image>();
                if (null != image)
                {
                    image.sprite = sprite;
                }
            }
        }

        //-----------------------------------------

        public static Sprite GetSprite(GameObject root, string path)
        {
            Transform child = root.transform.Find(path);
            if (null == child)
            {
                return null;
            }
            UnityEngine.UI.Image image = child.gameObject.GetComponent<Image>();
            // Null is returned when the node, its Image or the Image's sprite is missing.
            return null == image ? null : image.sprite;
        }

        //-----------------------------------------
        // x & y正常, z会有问题
        public static void SetLocalPosition(GameObject obj, float x, float y, float z)
        {
            SetLocalPosition(obj, new Vector3(x, y, z));
        }

        //-----------------------------------------

        public static void SetLocalPosition(GameObject obj, Vector3 newPos)
        {
            // Objects without a RectTransform take newPos as plain localPosition. For UI objects,
            // newPos is an offset from the parent rectangle's centre and is converted to Unity's
            // pivot-based localPosition. Example: with a parent pivot of (0,0) and a 200x100 rect,
            // newPos (0,0) becomes (100,50), the parent's centre. A parent pivot of (0.5,0.5)
            // changes nothing, and a parent without a RectTransform also gets newPos unchanged.
            if (null == obj)
            {
                return;
            }
            Transform transform = obj.transform;
            UnityEngine.RectTransform uiTransform = obj.GetComponent<UnityEngine.RectTransform>();
            if (null == uiTransform)
            {
                transform.localPosition = newPos;
                return;
            }

            UnityEngine.RectTransform newParent = null;
            if (transform.parent != null)
            {
                newParent = transform.parent.GetComponent<UnityEngine.RectTransform>();
            }
            if (newParent != null)
            {
                newPos.y -= (newParent.pivot.y - 0.5f) * newParent.rect.height;
                newPos.x -= (newParent.pivot.x - 0.5f) * newParent.rect.width;
                uiTransform.localPosition = newPos;
            }
            else
            {
                uiTransform.localPosition = newPos;
            }
        }

        //-----------------------------------------

        public static Vector3 GetLocalPosition(GameObject obj)
        {
            if (null == obj)
            {
                return Vector3.zero;
            }
            Transform transform = obj.transform;
            UnityEngine.RectTransform uiTransform = obj.GetComponent<UnityEngine.RectTransform>();

            // The inverse of SetLocalPosition: localPosition (100,50) under a parent with pivot
            // (0,0) and a 200x100 rect reads back as (0,0). Without a RectTransform on the object
            // or its parent, the raw localPosition is returned. A null obj gives Vector3.zero.
            if (uiTransform != null)
            {
                UnityEngine.RectTransform newParent = null;
                if (transform.parent != null)
                {
                    newParent = transform.parent.GetComponent<UnityEngine.RectTransform>();
                }
                if (newParent != null)
                {
                    Vector3 result = uiTransform.localPosition;
                    result.y += (newParent.pivot.y - 0.5f) * newParent.rect.height;
                    result.x += (newParent.pivot.x - 0.5f) * newParent.rect.width;
                    return result;
                }
            }
            return transform.localPosition;
        }
    }
}
