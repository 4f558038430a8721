/*
 * Component holding a mask flag and a fixed height, set in the inspector.
 */
using UnityEngine;

public class TutorialParams : MonoBehaviour
{
    public bool useMask;
    public float fixedHeight;
}
