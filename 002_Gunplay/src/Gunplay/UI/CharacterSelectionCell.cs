/*
 * Component exposing one inspector-assigned Transform, ArrowAnchor, for other code to read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class CharacterSelectionCell : MonoBehaviour
    {
        public Transform ArrowAnchor;
    }
}
