using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class AutoDisableGraphicRaycaster : MonoBehaviour
    {

        // Use this for initialization
        void Awake()
        {
        }
    }
}
