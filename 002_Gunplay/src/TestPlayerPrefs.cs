/*
 * Round trip through Unity PlayerPrefs: one button stores 10 under the key Test, another reads it
 * back, and a label shows the last result.
 */
using UnityEngine;

public class TestPlayerPrefs : MonoBehaviour
{
    private string DebugMessage = string.Empty;

    private void OnGUI()
    {
        if (GUILayout.Button("Test Save Int", GUILayout.Width(100), GUILayout.Height(50)))
        {
            PlayerPrefs.SetInt("Test", 10);
            DebugMessage = "Save Done!";
        }
        GUILayout.Space(20);

        if (GUILayout.Button("Test Load Int", GUILayout.Width(100), GUILayout.Height(50)))
        {
            // GetInt returns 0 for a key that was never saved, so pressing Load before Save shows
            // 0.
            var load = PlayerPrefs.GetInt("Test");
            DebugMessage = "Load -> " + load;
        }
        GUILayout.Space(40);


        if (!string.IsNullOrEmpty(DebugMessage))
        {
            GUILayout.Label("Result: " + DebugMessage);
        }
    }
}
