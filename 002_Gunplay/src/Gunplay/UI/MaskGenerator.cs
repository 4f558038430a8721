/*
 * On Awake, places one copy of a mask prefab under a parent transform and disables any Button on
 * this object. The copy either takes the prefab's own rect offsets or sits at the parent's local
 * origin.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class MaskGenerator : MonoBehaviour
    {
        [SerializeField]
        GameObject Prefab;

        [SerializeField]
        Transform MaskParent;

        [SerializeField]
        bool IsFollowPrefabOffset;

        void Awake()
        {
            if (Prefab != null)
            {
                // With no parent assigned, the mask is placed under this object.
                if (MaskParent == null)
                {
                    MaskParent = transform;
                }

                GameObject maskGO = GameObject.Instantiate(Prefab) as GameObject;

                // SetParent keeps the world position here, so the local position and scale are set
                // explicitly below.
                maskGO.transform.SetParent(MaskParent);

                if (IsFollowPrefabOffset)
                {
                    ResetOffset(Prefab, maskGO);
                }
                else
                {
                    maskGO.transform.localPosition = Vector3.zero;
                }

                maskGO.transform.localScale = Vector3.one;
                maskGO.SetActive(true);

                // Disabling the Button on this object stops it from responding to clicks while the
                // mask is shown.
                Button btn = GetComponent<Button>();
                if (btn != null)
                {
                    btn.enabled = false;
                }
            }
        }

        /// <summary>
        /// Copies the rect edges relative to the anchors, so both objects need a RectTransform.
        /// </summary>
        void ResetOffset(GameObject pSource, GameObject pTarget)
        {
            RectTransform sourceTrans = pSource.GetComponent<RectTransform>();
            RectTransform targetTrans = pTarget.GetComponent<RectTransform>();

            targetTrans.offsetMin = sourceTrans.offsetMin;
            targetTrans.offsetMax = sourceTrans.offsetMax;
        }
    }
} // end namespace
