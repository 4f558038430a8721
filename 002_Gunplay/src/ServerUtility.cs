using System;
using Newtonsoft.Json;
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;

public class ServerUtility
{
    private const string DEVELOPMENT_SYMBOL = "DEVELOPMENT";

    /// <summary>
    /// 確認Server與Client的Define Symbol是否相同
    /// </summary>
    public static void CheckService(ServerType pServerType, Action<bool> pResultCallback)
    {
        string webSite = MonoBehaviorSingleton<HTTPHandler>.Instance.GetWebSite((int)pServerType);
        string getDefineSymbolURL = webSite + "api/check/defineSymbols";

        MonoBehaviorSingleton<WWWHandler>.Instance.Connect(getDefineSymbolURL,
                                                           (pResponseFile) =>
        {
            // Server業務主程式會傳回一個string Array，array的第一項就是Server的Define Symbol
            string[] fileData = JsonConvert.DeserializeObject<string[]>(pResponseFile.Text);
            string serverDefineSymbol = fileData[0];
#if DEVELOPMENT
            string localDefineSymbols = DEVELOPMENT_SYMBOL;
#else
            string localDefineSymbols = string.Empty;
#endif
            string clientDefineSymbol = GetSymbolOrNotSymbol(localDefineSymbols, DEVELOPMENT_SYMBOL);
            string msg = string.Empty;

            msg += string.Format("\nServer URL: {0}", MonoBehaviorSingleton<HTTPHandler>.Instance.GetWebSite((int)pServerType));
            msg += string.Format("\nServer Define Symbol: {0}", serverDefineSymbol);
            msg += string.Format("\nClient Define Symbol: {0}", clientDefineSymbol);
            msg += "\n";
            UnityEngine.Debug.Log(msg);

            var isMatch = (serverDefineSymbol == clientDefineSymbol);

            if (!isMatch)
            {
                UnityEngine.Debug.LogWarning("Development Symbol are not matched!");
            }
            pResultCallback?.Invoke(isMatch);
        }, null);
    }

    private static string GetSymbolOrNotSymbol(string pLocalDefineSymbols, string pCheckedSymbol)
    {
        if (pLocalDefineSymbols.Contains(pCheckedSymbol))
            return pCheckedSymbol;

        return string.Format("NOT {0}", pCheckedSymbol);
    }
}
