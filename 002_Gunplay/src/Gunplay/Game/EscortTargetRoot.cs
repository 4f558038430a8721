/*
 * The escort set-up in a camp configuration: the authored target that GameObjectHolder clones and
 * the collider of the place it must reach.
 */
using UnityEngine;

namespace Gunplay.Game
{
    public class EscortTargetRoot : MonoBehaviour
    {
        public GameObject Target;
        public Collider TargetPosition;
    }
}
