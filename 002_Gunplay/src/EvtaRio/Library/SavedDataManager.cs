/*
 * Keeps the save slots by slot name. A slot is loaded from its file when created; SetData stores a
 * value and saves the slot at once. GetOrCreateData stores the handler's new object first when the
 * key has no value yet. Callbacks run before the call returns.
 */
using System;
using System.Collections.Generic;

namespace EvtaRio.Library
{
    public class SavedDataManager : Singleton<SavedDataManager>
    {
        public delegate object CreateDelegate();

        private Dictionary<string, SavedData> savedDataDict = new Dictionary<string, SavedData>();

        public void CreateSavedData(string pFolder, string pSlotName)
        {
            SavedData savedData = new SavedData(pFolder, pSlotName);
            savedData.Load(null);
            savedDataDict[pSlotName] = savedData;
        }

        public void SetData(string pSlotName, string pKey, object pData, Action pDoneCallback)
        {
            savedDataDict[pSlotName].SetData(pKey, pData);
            SaveData(pSlotName, pDoneCallback);
        }

        public void SaveData(string pSlotName, Action pDoneCallback)
        {
            savedDataDict[pSlotName].Save(pDoneCallback);
        }

        public void GetData<T>(string pSlotName, string pKey, Action<T> pDoneCallback)
        {
            pDoneCallback(savedDataDict[pSlotName].GetData<T>(pKey));
        }

        public void GetOrCreateData<T>(string pSlotName, string pKey, CreateDelegate pCreateHandler, Action<T> pDoneCallback)
        {
            if (!savedDataDict[pSlotName].HasData(pKey))
            {
                SetData(pSlotName, pKey, pCreateHandler(), null);
            }
            GetData<T>(pSlotName, pKey, pDoneCallback);
        }
    }
}
