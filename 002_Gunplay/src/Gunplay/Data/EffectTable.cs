/*
 * Loads a JSON list of name and folder pairs into a dictionary and builds effect paths from it.
 * TableData is the serializable shape that TextLoader.LoadJsonFile reads and ToJson writes.
 * LoadFile copies its entries into EffectPath and then drops the TableData. AddEffect and
 * RemoveEffect edit that dictionary at runtime, and GetEffectPath joins a stored folder with the
 * effect name.
 */
using EvtaRio.Library;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gunplay.Data
{
    [Serializable]
    public class TableData
    {
        [Serializable]
        public class Data
        {
            public string name = string.Empty;

            public string path = string.Empty;
        }

        public List<Data> ListData = new List<Data>();

        public void AddData(string name, string path)
        {
            var temp = new Data();
            temp.name = name;
            temp.path = path;
            ListData.Add(temp);
        }

        public string ToJson()
        {
            return JsonUtility.ToJson(this);
        }
    }

    public class EffectTable
    {
        private const string Filename = "EffectTable";
        public Dictionary<string, string> EffectPath = new Dictionary<string, string>();
        private TableData tableData;

        public string GetEffectPath(string effectName)
        {
            var path = string.Empty;

            // On a miss TryGetValue leaves path null, which concatenates as empty. So a missing
            // "Spark" returns "/Spark", while a stored folder "FX/Hit" gives "FX/Hit/Spark".
            if (!EffectPath.TryGetValue(effectName, out path))
            {
                Debug.Log(string.Format("[EffectTable] Fail to get effect : {0}", effectName));
            }
            return path + "/" + effectName;
        }

        public void LoadFile()
        {
            tableData = TextLoader.LoadJsonFile<TableData>(Filename);

            // If nothing loads, EffectPath keeps whatever it held before.
            if(tableData == null)
            {
                return;
            }

            // The dictionary is replaced, not merged. A duplicate name in the file makes Add
            // throw, partway through the fill.
            EffectPath = new Dictionary<string, string>();

            for (int table = 0; table < tableData.ListData.Count; ++table)
            {
                EffectPath.Add(tableData.ListData[table].name, tableData.ListData[table].path);
            }

            tableData = null;
        }

        public void AddEffect(string name, string path)
        {
            // Assigning through the indexer overwrites an existing name instead of throwing as Add
            // would.
            EffectPath[name] = path;

            Debug.Log(string.Format("[EffectTable] AddEffect : {0}, {1}", name, path));
        }
        public void RemoveEffect(string name)
        {
            // Unknown names are ignored without logging.
            if(EffectPath.ContainsKey(name) == false)
            {
                return;
            }

            var path = EffectPath[name];

            EffectPath.Remove(name);

            Debug.Log(string.Format("[EffectTable] RemoveEffect : {0}, {1}", name, path));
        }
    }
}
