/*
 * One save slot: values kept by key, saved together as JSON in <slot>.save under
 * persistentDataPath/<folder>. A value is kept as JSON, as a database row is, whether it was loaded
 * from the file or set, until GetData asks for it with a type; from then on the same object is
 * returned, so changes to it are saved with it, until the next SetData stores a new copy.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EvtaRio.Library
{
    public class SavedData
    {
        private const string FILE_EXTENSION = ".save";

        private AsyncFileIO fileIO;
        private Dictionary<string, object> dataDict = new Dictionary<string, object>();

        public SavedData(string pFolder, string pSlotName)
        {
            fileIO = new AsyncFileIO(pFolder, pSlotName + FILE_EXTENSION);
        }

        public bool HasData(string pKey)
        {
            return dataDict.ContainsKey(pKey);
        }

        public void SetData(string pKey, object pData)
        {
            dataDict[pKey] = JToken.FromObject(pData);
        }

        public T GetData<T>(string pKey)
        {
            object data;
            if (!dataDict.TryGetValue(pKey, out data))
            {
                return default(T);
            }

            if (data is JToken)
            {
                data = ((JToken)data).ToObject<T>();
                dataDict[pKey] = data;
            }
            return (T)data;
        }

        public void Save(Action callbackSuccess)
        {
            fileIO.Write(JsonConvert.SerializeObject(dataDict, Formatting.Indented), callbackSuccess);
        }

        public void Load(Action callbackSuccess)
        {
            fileIO.Read((pContent) =>
            {
                dataDict = new Dictionary<string, object>();
                if (!string.IsNullOrEmpty(pContent))
                {
                    foreach (KeyValuePair<string, JToken> pair in JObject.Parse(pContent))
                    {
                        dataDict[pair.Key] = pair.Value;
                    }
                }
                callbackSuccess?.Invoke();
            });
        }

        /// <summary>
        /// Empties the slot in memory only; the file keeps its data until the next Save.
        /// </summary>
        public void ClearData()
        {
            dataDict.Clear();
        }

        /// <summary>
        /// Removes every key from the slot and from its file.
        /// </summary>
        public void DeleteKeys()
        {
            dataDict.Clear();
            Save(null);
        }

        public string ToTaskDebugMessage()
        {
            return string.Format("Saved data keys ({0}): {1}", dataDict.Count, string.Join(", ", dataDict.Keys));
        }
    }
}
