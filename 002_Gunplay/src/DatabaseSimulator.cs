/*
 * Stands in for database access with save files: a singleton that forwards every read and write to
 * the SavedDataManager singleton under one fixed slot, "Auto-saved". DoInitialization creates that
 * slot in the "SavedData" folder. SetData, GetData and GetOrCreateData address records inside the
 * slot by persistent key and hand results back through callbacks. ForceSaveData asks the manager
 * to save the slot and then logs a message.
 */
using System;
using EvtaRio.Library;

/// <summary>
/// 以存檔模擬DB存取的功能
/// </summary>
public class DatabaseSimulator : Singleton<DatabaseSimulator>
{
    private const string FOLDER = "SavedData";
    private const string SLOT_NAME = "Auto-saved";

    private SavedData savedData;

    public void DoInitialization()
    {
        Singleton<SavedDataManager>.Instance.CreateSavedData(FOLDER, SLOT_NAME);
    }

    public void SetData(string pPersistentKey, object pData, Action pDoneCallback)
    {
        Singleton<SavedDataManager>.Instance.SetData(SLOT_NAME, pPersistentKey, pData, pDoneCallback);
    }

    public void ForceSaveData(Action pDoneCallback)
    {
        Singleton<SavedDataManager>.Instance.SaveData(SLOT_NAME, pDoneCallback);
        Debug.Log("Force Save Data!");
    }

    public void GetData<T>(string pPersistentKey, Action<T> pDoneCallback)
    {
        Singleton<SavedDataManager>.Instance.GetData<T>(SLOT_NAME, pPersistentKey, pDoneCallback);
    }

    public void GetOrCreateData<T>(string pPersistentKey, SavedDataManager.CreateDelegate pCreateHandler, Action<T> pDoneCallback)
    {
        Singleton<SavedDataManager>.Instance.GetOrCreateData<T>(SLOT_NAME, pPersistentKey, pCreateHandler, pDoneCallback);
    }
}
