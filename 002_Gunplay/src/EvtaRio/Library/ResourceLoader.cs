/*
 * Loads one asset by folder and name and hands it to the callback together with the name, so a
 * caller that started several loads can tell the answers apart. RESOURCES reads the Resources
 * folder; a missing asset is passed on as null.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace EvtaRio.Library
{
    public static class ResourceLoader
    {
        public enum LoadMode
        {
            RESOURCES,
        }

        public static void LoadFrom(LoadMode pMode, string pPath, string pName, Action<string, Object> pLoadFinished)
        {
            // Every folder passed in ends with '/', e.g. "Audio/Sound/".
            Object asset = Resources.Load(pPath + pName);
            pLoadFinished(pName, asset);
        }
    }
}
