/*
 * Reads static data text either from the built-in Resources folder under Static or from a
 * downloaded .json file under persistentDataPath/Static. LoadJsonFile always uses Resources and
 * parses the text with JsonUtility.
 */
using System.IO;
using UnityEngine;

namespace EvtaRio.Library
{
    public class TextLoader
    {
        private const string STATIC_DATA_DIRECTORY = "Static";

        public static T LoadJsonFile<T>(string pFile)
        {
            var json = LoadFile(pFile, true);
            return JsonUtility.FromJson<T>(json);
        }

        public static string LoadFile(string pFile, bool pForceLoadFromResource)
        {
            if (pForceLoadFromResource)
            {
                return LoadFromResources(pFile);
            }
            else
            {
                return LoadFromDownloadPath(pFile);
            }
        }

        private static string LoadFromResources(string pFile)
        {
            // Resources paths carry no extension: "Items" loads the asset at Static/Items.
            var textAsset = Resources.Load<TextAsset>(STATIC_DATA_DIRECTORY + "/" + pFile);
            return textAsset.text;
        }

        private static string LoadFromDownloadPath(string pFile)
        {
            // Example: "Items" becomes <persistentDataPath>/Static/Items.json. A missing file
            // makes File.ReadAllText throw.
            string filePath = string.Format("{0}/{1}/{2}.json", Application.persistentDataPath, STATIC_DATA_DIRECTORY, pFile);
            return File.ReadAllText(filePath);
        }
    }
}
