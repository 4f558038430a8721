/*
 * Serializable configuration holding named network endpoints and named patch folders. Entries are
 * looked up by name with a linear scan, and the whole object is written to compact JSON through
 * Unity's JsonUtility.
 */
using System.Collections.Generic;
using System;

[Serializable]
public class GameConfig
{
    public List<NetworkConfig> ListNetworkConfig = new List<NetworkConfig>();

    public List<PatchFolder> ListPatchFolder = new List<PatchFolder>();

    [Serializable]
    public class NetworkConfig
    {
        public string name;
        public string ip;
        public string port;
    }

    [Serializable]
    public class PatchFolder
    {
        public string name;
        public string folder;
    }

    /// <summary>
    /// Returns only the ip of the first entry whose name matches the key exactly. The port is never
    /// read here, and a missing key yields an empty string rather than null.
    /// </summary>
    public string GetNetworkConfig(string key)
    {
        for (int i = 0; i < ListNetworkConfig.Count; i++)
        {
            if (ListNetworkConfig[i].name == key)
            {
                return ListNetworkConfig[i].ip;
            }
        }
        return string.Empty;
    }

    public string GetPatchFolder(string key)
    {
        for (int i = 0; i < ListPatchFolder.Count; i++)
        {
            if (ListPatchFolder[i].name == key)
            {
                return ListPatchFolder[i].folder;
            }
        }
        return string.Empty;
    }

    public string ToJson()
    {
        return UnityEngine.JsonUtility.ToJson(this, false);
    }
}
