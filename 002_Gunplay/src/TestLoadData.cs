/*
 * IMGUI test that, on a button press, reads the WarList text file, deserializes it into WarData
 * entries keyed by string, and appends a report to a label drawn on every GUI pass.
 */
using UnityEngine;
using System.Collections.Generic;

using EvtaRio.Library;

using Gunplay.Data;

public class TestLoadData : MonoBehaviour
{
    #region Field
    private string debugMessage = string.Empty;
    #endregion

    private void OnGUI()
    {
        if (GUILayout.Button("Use Json Convert"))
        {
            string jsonData = LoadFile("WarList");
            Dictionary<string, WarData> dataList = JsonDeserializer.Deserialize<string, WarData>(jsonData, false);
            PrintData(dataList);
        }

        GUILayout.Label(debugMessage);
    }

    private string LoadFile(string pFileName)
    {
        return TextLoader.LoadFile(pFileName, true);
    }

    private void PrintData(Dictionary<string, WarData> pData)
    {
        // A null dictionary counts as a failed load. Text is appended, not replaced, so a second
        // press adds another Load Result line after the previous key list.
        bool isLoadComplete = pData != null;
        debugMessage += "Load Result: " + isLoadComplete;

        if (isLoadComplete)
        {
            debugMessage += "\nData Count: " + pData.Count;
            foreach (var data in pData)
            {
                debugMessage += "\n - Data Key: " + data.Key;
            }
        }
    }
}
