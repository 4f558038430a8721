/*
 * Draws Go! and Help! IMGUI buttons on every GUI pass, holding a GameHUD reference set in the
 * Inspector.
 */
using UnityEngine;
using EvtaRio.Library;

using Gunplay.UI;

public class TestGameHUD : MonoBehaviour
{
    public GameHUD GameHUD;

    private void OnGUI()
    {
        if (GUILayout.Button("Go!"))
        {

        }

        if (GUILayout.Button("Help!"))
        {

        }
    }
}
