/*
 * Debug GUI that round-trips a fixed record through JSON and AsyncFileIO. Save serializes and
 * writes it. Load reads it back and deserializes it. Both report through callbacks that set
 * DebugMessage, and the next OnGUI pass draws it.
 */
using Newtonsoft.Json;
using EvtaRio.Library;
using UnityEngine;

public class TestAsyncFileIO : MonoBehaviour
{
    private AsyncFileIO FileIO;
    private string DebugMessage = string.Empty;

    void Start()
    {
        FileIO = new AsyncFileIO("Test", "Test.json");
    }

    private void OnGUI()
    {
        // Nothing is drawn until Start has created the file handle.
        if (FileIO == null)
        {
            return;
        }

        if (GUILayout.Button("Save", GUILayout.Width(100), GUILayout.Height(50)))
        {
            TestData data = new TestData
            {
                Name = "Tester",
                Level = 100
            };
            string resultData = JsonConvert.SerializeObject(data);
            FileIO.Write(resultData, () =>
            {
                // This message stays until a Load result replaces it.
                DebugMessage = "Save Done!";
            });
        }
        if (GUILayout.Button("Load", GUILayout.Width(100), GUILayout.Height(50)))
        {
            FileIO.Read((string result) =>
            {
                TestData deserializedData = JsonConvert.DeserializeObject<TestData>(result);
                // The message is rebuilt from scratch, so the save notice is cleared.
                DebugMessage = string.Empty;
                DebugMessage += "\nName: " + deserializedData.Name;
                DebugMessage += "\nLevel: " + deserializedData.Level;
            });
        }

        if (!string.IsNullOrEmpty(DebugMessage))
        {
            GUILayout.Label("Result: " + DebugMessage);
        }
    }

    private class TestData
    {
        /// <summary>
        /// Json.NET uses these field names as the JSON keys.
        /// </summary>
        [JsonProperty]
        public string Name; 
        [JsonProperty]
        public int Level; 
    }
}
