/*
 * Plays a battlefield's CG sequence once. ShowBattlefieldCG stores the callback and battlefield ID
 * in static fields. It goes straight to OnCGComplete when PlayerPrefs already records completion
 * or no CG entries exist, and otherwise shows CGUI with OnCGComplete as its finish handler.
 * OnCGComplete saves the completion flag, hides the UI and fires the callback once. Because the
 * state is static, a second call before completion replaces the pending callback and ID.
 */
using Gunplay.Data;
using Gunplay.UI;
using EvtaRio.Library;
using UnityEngine;
using CynoFen;

public class CGService
{
    private static System.Action onCGCompleteCallback;
    private static string battlefieldID;

    public CGService()
    {

    }

    public static bool LoadCGCompleteState(string pBattlefieldID)
    {
        // Load and Save must build this per-battlefield key the same way.
        string keyName = "CGComplete" + pBattlefieldID;
        bool completeState = PlayerPrefsManager.GetKey<bool>(keyName);

        return completeState;
    }

    public static void SaveCGCompleteState(string pBattlefieldID)
    {
        string keyName = "CGComplete" + pBattlefieldID;

        PlayerPrefsManager.SetKey(keyName, true);
    }

    public static void ShowBattlefieldCG(string pBattlefieldID, System.Action pOnCGCompleteCallback)
    {
        onCGCompleteCallback = pOnCGCompleteCallback;
        battlefieldID = pBattlefieldID;

        bool isComplete = LoadCGCompleteState(pBattlefieldID);
        if (isComplete)
        {
            OnCGComplete();
            return;
        }

        var battlefieldCGList = BattlefieldCGDataManager.Instance.GetBattlefieldCGDataList(pBattlefieldID);

        if (battlefieldCGList.Count == 0)
        {
            OnCGComplete();
            return;
        }

        var cgUI = UIManager.GetUI("Common/CGUI", UIManager.CanvasTarget.MAIN) as CGUI;
        cgUI.SetData(battlefieldCGList, OnCGComplete);

        cgUI.transform.SetAsLastSibling();
        UIManager.ShowUI(cgUI);
    }

    private static void OnCGComplete()
    {
        SaveCGCompleteState(battlefieldID);

        UIManager.HideUI("Common/CGUI");

        if (onCGCompleteCallback != null)
        {
            onCGCompleteCallback();
            // Cleared so a later OnCGComplete without a new ShowBattlefieldCG does not run it
            // again.
            onCGCompleteCallback = null;
        }
    }
}
