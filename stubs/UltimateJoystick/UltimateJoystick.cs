// Stand-in for the Ultimate Joystick asset (global namespace): a named stick; the host sets its position as a touch would, GetPosition reads it.
using System.Collections.Generic;
using UnityEngine;

public class UltimateJoystick : MonoBehaviour
{
    static readonly List<UltimateJoystick> enabledJoysticks = new List<UltimateJoystick>();

    public string joystickName;
    Vector2 position;

    void OnEnable()
    {
        enabledJoysticks.Add(this);
    }

    // A disabled stick takes no touch and lets go, so it reads zero.
    void OnDisable()
    {
        enabledJoysticks.Remove(this);
        position = Vector2.zero;
    }

    // The host's input: the stick's offset from its centre, -1..1 on each axis (clamped to the unit circle).
    public void SetPosition(float pHorizontal, float pVertical)
    {
        if (!isActiveAndEnabled) return;
        float length = (float)System.Math.Sqrt(pHorizontal * pHorizontal + pVertical * pVertical);
        if (length > 1)
        {
            pHorizontal /= length;
            pVertical /= length;
        }
        position = new Vector2(pHorizontal, pVertical);
    }

    public static Vector2 GetPosition(string pJoystickName)
    {
        foreach (UltimateJoystick joystick in enabledJoysticks)
        {
            if (joystick.joystickName == pJoystickName) return joystick.position;
        }
        return Vector2.zero;
    }
}
