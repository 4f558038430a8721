/*
 * IMGUI harness for a SavedData store that Start creates. Its buttons delete the store's keys,
 * save one of two TestData records under PlayerData, or clear memory and load the record back for
 * display. Save and Load change the label only inside their success callbacks. OnGUI draws nothing
 * until Start has created the store.
 */
using UnityEngine;

using EvtaRio.Library;

using Newtonsoft.Json;

public class TestSavedData : MonoBehaviour
{
    private SavedData savedData;
    private string DebugMessage = string.Empty;

    private void Start()
    {
        savedData = new SavedData("Test", "Test");
        Debug.Log(savedData.ToTaskDebugMessage());
    }

    private void OnGUI()
    {
        if (savedData == null) return;

        if (GUILayout.Button("Delete Keys"))
        {
            savedData.DeleteKeys();
            Debug.Log(savedData.ToTaskDebugMessage());
        }

        if (GUILayout.Button("Save", GUILayout.Width(100), GUILayout.Height(50)))
        {
            var data = new TestData()
            {
                Name = "Tester",
                Level = 100,
            };

            savedData.SetData("PlayerData", data);
            // The label changes only if the success callback runs. No failure callback is passed.
            savedData.Save(
                callbackSuccess: () =>
                {
                    DebugMessage = "Save & Backup Done!";
                });
        }

        if (GUILayout.Button("Save 2", GUILayout.Width(100), GUILayout.Height(50)))
        {
            var data = new TestData()
            {
                Name = "Tester2",
                Level = 200,
            };

            // Uses the same PlayerData key as Save, so it replaces the first record's values,
            // Tester/100, with Tester2/200 before saving.
            savedData.SetData("PlayerData", data);
            savedData.Save(
                callbackSuccess: () =>
                {
                    DebugMessage = "Save & Backup Done!";
                });
        }


        if (GUILayout.Button("Load", GUILayout.Width(100), GUILayout.Height(50)))
        {
            // Clearing first makes the values shown come from Load and not from what SetData left
            // in memory.
            savedData.ClearData();
            savedData.Load(
                callbackSuccess: () =>
                {
                    // Reads the record by the key both save buttons write to, then rebuilds the
                    // label from scratch.
                    var data = savedData.GetData<TestData>("PlayerData");

                    DebugMessage = string.Empty;
                    DebugMessage += "\nName: " + data.Name;
                    DebugMessage += "\nLevel: " + data.Level;
                });
        }

        if (!string.IsNullOrEmpty(DebugMessage))
        {
            GUILayout.Label("Result: " + DebugMessage);
        }
    }

    /// <summary>
    /// Small record used to check that a save followed by a load returns the same name and level.
    /// </summary>
    private class TestData
    {
        /// <summary>
        /// JsonProperty tells Newtonsoft.Json to include this field when the type is serialized.
        /// </summary>
        [JsonProperty]
        public string Name;
        [JsonProperty]
        public int Level;
    }
}
