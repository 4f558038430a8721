/*
 * Holds the attack target an AI unit has locked onto: a GameObject plus, when it was set through a
 * controller, that object's CharacterInputController. AIController reads and writes both through
 * its attack-target methods.
 */
using Gunplay.Game;
using UnityEngine;

namespace Gunplay.AI
{
    public class AIAttack
    {
        private GameObject targetCharacter;
        private CharacterInputController targetController;

        public AIAttack()
        {
        }

        /// <summary>
        /// Clears the controller first, so an old controller never points at a different object
        /// than targetCharacter.
        /// </summary>
        public void SetTargetLocked( GameObject targetCharacter )
        {
            targetController = null;
            this.targetCharacter = targetCharacter;
        }

        public GameObject GetTargetLocked()
        {
            return targetCharacter;
        }

        public void SetTargetLockedController( CharacterInputController targetController )
        {
            this.targetController = targetController;

            // A null controller clears the object too, so both fields stay empty together.
            if (null!= targetController)
            {
                targetCharacter = targetController.gameObject;
            }
            else
            {
                targetCharacter = null;
            }
        }

        public CharacterInputController GetTargetLockedController()
        {
            return targetController;
        }

        public void SetEscortTargetLocked( GameObject targetCharacter )
        {
            // Same as SetTargetLocked: only the object is kept, and the controller is dropped.
            targetController = null;
            this.targetCharacter = targetCharacter;
        }

        /// <summary>
        /// 護衛對象
        /// </summary>
        public EscortTarget GetEscortTargetLocked()
        {
            return targetCharacter.GetComponent<EscortTarget>();
        }
    }
}
