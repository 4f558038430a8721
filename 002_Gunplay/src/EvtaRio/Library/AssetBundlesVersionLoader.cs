/*
 * Fetches a JSON object mapping bundle names to version numbers, keeps it as a dictionary plus the
 * list of its names, and signals the caller once both are set.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace EvtaRio.Library
{
    public class AssetBundlesVersionLoader : MonoBehaviorSingleton<AssetBundlesVersionLoader>
    {
        public bool IsLocalFile;
        public Dictionary<string, int> AssetBundleVersions { get; private set; }
        public List<string> AssetBundleTags { get; private set; }

        public void Load(string pFile,
            System.Action pLoadFinished = null,
            System.Action pDisconnectCallback = null)
        {
            string tURL = AssetBundlePathUtil.GetAssetBundleRootPath(IsLocalFile, pFile);
            MonoBehaviorSingleton<WWWHandler>.Instance.Connect(tURL, (WWWFileInfo pFileInfo) =>
            {
                AssetBundleVersions = JsonConvert.DeserializeObject<Dictionary<string, int>>(pFileInfo.Text);
                AssetBundleTags = new List<string>(AssetBundleVersions.Keys);
                if (pLoadFinished != null)
                {
                    pLoadFinished();
                }
            }, pDisconnectCallback);
        }

        public int GetAssetBundlesVersion(string pFile)
        {
            // Throws KeyNotFoundException for a name not in the list. It also fails before Load
            // has finished, because the dictionary is still null then.
            return AssetBundleVersions[pFile];
        }

        public List<string> GetBundleTags()
        {
            // Returns a copy, so callers can change the list without touching AssetBundleTags.
            List<string> ret = new List<string>();
            foreach (string tag in AssetBundleTags)
            {
                ret.Add(tag);
            }

            return ret;
        }
    }
}
