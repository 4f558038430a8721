/*
 * Empty component flagged to run in edit mode; it defines no members.
 */
using UnityEngine;

namespace UPersian.Scripts
{
    [ExecuteInEditMode]
    public class EGG : MonoBehaviour
    {
    }
}
