/*
 * Each LateUpdate re-applies a stored active flag, undoing outside SetActive calls; because
 * LateUpdate runs only on active objects, this can switch the object off but not back on.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public class ForceGameObjectActivity : MonoBehaviour
    {
        [SerializeField]
        private bool isActive = true;

        public void SetActive(bool pIsActive)
        {
            this.isActive = pIsActive;
        }

        void LateUpdate()
        {
            if (gameObject.activeSelf != isActive )
            {
                gameObject.SetActive(isActive);
            }
        }
    }
}
