/*
 * Base UI component that, when destroyed, passes itself to any OnUIDestroy subscriber; Awake is an
 * empty overridable hook.
 */
using UnityEngine;
using System;


namespace EvtaRio.Library
{
    public class BaseUI : MonoBehaviour
    {
        public Action<BaseUI> OnUIDestroy;

        protected virtual void Awake()
        {
        }

        protected virtual void OnDestroy()
        {
            if(OnUIDestroy != null)
            {
                OnUIDestroy(this);
            }
        }
    }
}
