/*
 * A singleton that holds loaded setting objects under their file name and hands them back cast to
 * the type the caller asks for.
 */
using System.Collections.Generic;
using EvtaRio.Library;


public class GenericStaticDataManager : Singleton<GenericStaticDataManager>
{
    private Dictionary<string, object> DataContainer = new Dictionary<string, object>();

    public void AddData(string pSettingFile, object pData)
    {
        // Dictionary.Add throws ArgumentException when the same setting file is added twice.
        DataContainer.Add(pSettingFile, pData);
    }

    public T GetData<T>(string pSettingFile)
    {
        if (DataContainer.ContainsKey(pSettingFile) == false)
        {
            throw new System.Collections.Generic.KeyNotFoundException(
                $"Not found '{pSettingFile}' from data container.");
        }

        // The explicit cast throws InvalidCastException when the stored object is not a T.
        return (T)DataContainer[pSettingFile];
    }
}
