/*
 * Debug GUI that converts between a position and a compass-style angle measured clockwise from
 * world forward. One button logs ToDirection's angle. The other places ToDirection on a circle of
 * Radius at the typed degree.
 */
using TrueSync;
using UnityEngine;
public class TestAngle : MonoBehaviour
{
    [SerializeField] private Transform ToDirection;
    FP Radius = 1;
    string DegreeString = "0";

    private void OnGUI()
    {
        if (GUILayout.Button("Get Angle With Forward"))
        {
            FP angle = TSVector.Angle(TSVector.forward, ToDirection.position.ToTSVector());
            if (ToDirection.position.x < 0)
            {
                // TSVector.Angle only covers 0 to 180. For a point at x = -1, 90 becomes 270,
                // which matches the Sin/Cos placement below.
                angle = 360 - angle;
            }
            Debug.Log("Degree: " + angle);
        }

        GUILayout.Label("Degree: ");
        DegreeString = GUILayout.TextField(DegreeString);
        if (GUILayout.Button("Set Point On Circle"))
        {
            // float.Parse throws on text that is not a number.
            FP angle = (FP)float.Parse(DegreeString);
            angle *= TSMath.Deg2Rad;
            // 0 degrees gives (0,0,1) and 90 degrees gives (1,0,0).
            TSVector offset = new TSVector(TSMath.Sin(angle), 0, TSMath.Cos(angle)) * Radius;
            Debug.Log("offset: " + offset);
            ToDirection.transform.position = offset.ToVector();
        }
    }
}
