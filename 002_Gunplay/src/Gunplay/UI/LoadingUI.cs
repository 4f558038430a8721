/*
 * Loading overlay that moves itself to the last sibling on every activation so it draws above the
 * other UI under its parent.
 */
using UnityEngine;
using EvtaRio.Library;

namespace Gunplay.UI
{
    public class LoadingUI : BaseUI
    {
        public const string PREFAB_PATH = "Loading/LoadingUI";

        void OnEnable()
        {
            this.transform.SetAsLastSibling();
        }
    }
}
