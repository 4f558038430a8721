/*
 * Where asset bundles are read from: under AssetBundles/ on the file server named "fileserver" in
 * GameConfig, or, for local files, in persistentDataPath. Bundles sit in a folder per platform.
 */
using UnityEngine;

namespace EvtaRio.Library
{
    public static class AssetBundlePathUtil
    {
        private const string GAME_CONFIG_FILE = "GameConfig";
        private const string ASSET_BUNDLE_FOLDER = "/AssetBundles/";

        public static string GetAssetBundleRootPath(bool pIsLocalFile, string pFile)
        {
            string root = pIsLocalFile
                ? "file://" + Application.persistentDataPath
                : TextLoader.LoadJsonFile<GameConfig>(GAME_CONFIG_FILE).GetNetworkConfig("fileserver");
            return root + ASSET_BUNDLE_FOLDER + pFile;
        }

        public static string GetAssetBundleFilePath(bool pIsLocalFile, string pAssetBundle)
        {
            return GetAssetBundleRootPath(pIsLocalFile, Application.platform + "/" + pAssetBundle);
        }
    }
}
