/*
 * Serializable patch manifest: a list of file entries (name, date, size, CRC) that JsonUtility
 * writes and reads. LoadFile deserializes a list and calls Init to index the entries by filename.
 * The Compare and IsSameList methods then check this newer list against an older one. Compare
 * collects the entries that differ into listPatchList and mapPatchList and sums their sizes. A
 * missing file loads as an empty manifest, so every comparison against it reports a difference.
 */
using System.Collections.Generic;
using System.IO;

[System.Serializable]
public class JsonPatchFile
{
    [System.Serializable]
    public class PatchInfo
    {
        public string filename = string.Empty;
        public string date = string.Empty;
        public string size = string.Empty;
        public string crc = string.Empty;

        public PatchInfo()
        {
        }

        public bool Compare(PatchInfo cmp)
        {
            // Date is not compared, so an entry with a new date but the same name, size and CRC
            // counts as unchanged.
            if (filename != cmp.filename || size != cmp.size || crc != cmp.crc)
            {
                return false;
            }

            return true;
        }

        private string FullPath(string midPath = "")
        {
            if (string.IsNullOrEmpty(midPath))
            {
                return string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, filename);
            }

            return string.Format("{0}/{1}/{2}", UnityEngine.Application.persistentDataPath, midPath, filename);
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            try
            {
                string fullFolder = Path.GetFullPath(folder).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
                return Path.GetFullPath(path).StartsWith(fullFolder, System.StringComparison.Ordinal);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 是否為skip的檔案，不需比對,一律不下載
        /// </summary>
        /// <param name="skipFiles"></param>
        /// <returns></returns>
        public bool IsSkipFile(string[] skipFiles)
        {
            if (skipFiles == null)
                return false;

            for (int i = 0; i < skipFiles.Length; ++i)
            {
                // Prefix match: a skip entry "Config" skips both "Config/a.json" and
                // "ConfigOld.txt".
                if (filename.StartsWith(skipFiles[i]))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 刪除patch所來的資料夾中的檔案
        /// </summary>
        public void DeleteFile(string midPath = "")
        {
            string filepath = FullPath(midPath);
            string folder = string.IsNullOrEmpty(midPath)
                ? UnityEngine.Application.persistentDataPath
                : string.Format("{0}/{1}", UnityEngine.Application.persistentDataPath, midPath);
            // Deletes only when the resolved path stays inside the target folder and the file
            // exists; otherwise nothing happens.
            if (!IsInsideFolder(folder, filepath) || !File.Exists(filepath))
            {
                return;
            }
            File.Delete(filepath);
        }
    }

    /// <summary>
    /// This public list is the file data JsonUtility saves and restores; the private map is rebuilt
    /// from it by Init.
    /// </summary>
    public List<PatchInfo> listPatchInfo = new List<PatchInfo>();

    // file list after Init
    private Dictionary<string, PatchInfo> mapPatchInfo = new Dictionary<string, PatchInfo>();

    // patch file list
    public Dictionary<string, PatchInfo> mapPatchList { get; private set; }
    /// <summary>
    /// Filled only by AddToPatchList.
    /// </summary>
    public List<PatchInfo> listPatchList { get; private set; }
    public int totalFiles { get { return listPatchList.Count; } }
    /// <summary>
    /// Sum of the size fields of queued entries, each parsed with Convert.ToInt32, so a non-numeric
    /// size throws.
    /// </summary>
    public int totalFileSize { get; private set; }

    public JsonPatchFile()
    {
        mapPatchList = new Dictionary<string, PatchInfo>();
        listPatchList = new List<PatchInfo>();
        totalFileSize = 0;
    }

    public void Init()
    {
        // Dictionary.Add throws on a repeated filename, so a list with a duplicate name fails to
        // load.
        for (int i = 0; i < listPatchInfo.Count; ++i)
        {
            mapPatchInfo.Add(listPatchInfo[i].filename, listPatchInfo[i]);
        }
    }

    public void Add(string filename, string date, string size, string crc)
    {
        var info = new PatchInfo();

        info.filename = filename;
        info.date = date;
        info.size = size;
        info.crc = crc;

        listPatchInfo.Add(info);
    }

    public void SaveFile(string filename)
    {
        // Written compact rather than pretty-printed.
        string json = UnityEngine.JsonUtility.ToJson(this, false);

        var file = new StreamWriter(filename);
        file.Write(json);
        file.Flush();
        file.Close();
    }

    static public JsonPatchFile LoadFile(string filename)
    {
        if (!File.Exists(filename))
        {
            UnityEngine.Debug.Log(filename + " does not exists.");
            // The empty manifest has an empty map, so CompareWith returns false for every entry
            // checked against it.
            return new JsonPatchFile();
        }

        var file = new StreamReader(filename);
        string json = file.ReadToEnd();
        file.Close();

        JsonPatchFile patchFile = UnityEngine.JsonUtility.FromJson<JsonPatchFile>(json);
        patchFile.Init();

        return patchFile;
    }

    public bool HasInPatchList(string filename)
    {
        return mapPatchList.ContainsKey(filename);
    }

    public void AddToPatchList(PatchInfo patchInfo)
    {
        // Adding a filename that is already queued throws; HasInPatchList can check first.
        mapPatchList.Add(patchInfo.filename, patchInfo);
        listPatchList.Add(patchInfo);
        totalFileSize += System.Convert.ToInt32(patchInfo.size);
    }

    public PatchInfo GetPatchInfo(string filename)
    {
        if (!mapPatchInfo.ContainsKey(filename))
        {
            return null;
        }
        return mapPatchInfo[filename];
    }

    public bool CompareWith(PatchInfo srcPatchInfo)
    {
        // With nothing indexed there is nothing to match, which counts as a difference.
        if (mapPatchInfo.Count == 0)
        {
            return false;
        }

        if (!mapPatchInfo.ContainsKey(srcPatchInfo.filename))
        {
            return false;
        }

        var dstPatchInfo = mapPatchInfo[srcPatchInfo.filename];
        return dstPatchInfo.Compare(srcPatchInfo);
    }

    public bool IsSameList(JsonPatchFile oldPatchFile, string[] skipFiles = null)
    {
        // True only if every non-skipped entry here has an identical entry in oldPatchFile;
        // entries found only in the old list are not checked.
        foreach (var pair in mapPatchInfo)
        {
            if (skipFiles != null && pair.Value.IsSkipFile(skipFiles) == true)
            {
                continue;
            }

            if(!oldPatchFile.CompareWith(pair.Value))
                return false;
        }

        return true;
    }

    /// <summary>
    /// 比對此物件與oldPatchFile，比對出有差異的檔案清單
    /// </summary>
    /// <param name="oldPatchFile">比對用的舊清單</param>
    public void Compare(JsonPatchFile oldPatchFile, string[] skipFiles = null)
    {
        foreach (var pair in mapPatchInfo)
        {
            if (skipFiles != null && pair.Value.IsSkipFile(skipFiles) == true)
            {
                continue;
            }
            
            // Queued when the file is new or its name, size or CRC changed, such as the same name
            // with a new CRC.
            if (!oldPatchFile.CompareWith(pair.Value))
            {
                AddToPatchList(pair.Value);
            }
        }
    }

    /// <summary>
    /// 比對此PatchInfo與此物件中是否相同，若不相同，加入PatchList
    /// </summary>
    /// <param name="oldPatchInfo">比對用的資料</param>
    public void Compare(PatchInfo oldPatchInfo)
    {
        // This overload checks one given entry against this list and queues this list's version;
        // names not indexed here are ignored.
        if (mapPatchInfo.Count == 0)
        {
            return;
        }

        if (!mapPatchInfo.ContainsKey(oldPatchInfo.filename))
        {
            return;
        }

        PatchInfo dstPatchInfo = mapPatchInfo[oldPatchInfo.filename];
        // 檔案不相同，加入下載清單
        if (!dstPatchInfo.Compare(oldPatchInfo))
        {
            AddToPatchList(dstPatchInfo);
        }
    }
}
