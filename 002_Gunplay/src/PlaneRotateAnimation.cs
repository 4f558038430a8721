/*
 * Spins the object each frame about its Y or Z axis at RotationPerTime degrees per second,
 * reversed when Deviation is NEGATIVE.
 */
using UnityEngine;

public class PlaneRotateAnimation : MonoBehaviour
{
    public enum ValueType
    {
        POSITIVE,
        NEGATIVE
    }

    public enum Axial
    {
        Y,
        Z
    }

    [SerializeField]
    ValueType Deviation;

    [SerializeField]
    Axial RotationAxial;

    [SerializeField]
    float RotationPerTime;

    float rotationValue;

    void Update ()
    {
        // Scaled by frame time so the speed does not depend on frame rate; e.g. 90 at 0.02 seconds
        // gives 1.8 degrees.
        rotationValue = RotationPerTime * Time.deltaTime;

        if (Deviation == ValueType.NEGATIVE)// 反方向
            rotationValue = -rotationValue;

        if (RotationAxial == Axial.Y)
        {
            transform.Rotate(0, rotationValue, 0);
        }
        else if (RotationAxial == Axial.Z)
        {
            transform.Rotate(0, 0, rotationValue);
        }
    }
}
