/*
 * Builds the localized objective and condition strings for a stage and answers a few stage and
 * vehicle queries about the current battle. Both text builders start from a per-mode localization
 * key and let particular game modes override it. A SpecialStageMessageDataManager entry can then
 * replace the result. GetConditionText also fills a number into a shared format string, taken from
 * stage data or from live match counts depending on the mode. GetLastStageID caches its answer in
 * static fields until the active war data changes.
 */
using UnityEngine;
using Gunplay.Data;
using EvtaRio.Library;
using Gunplay.Feature;
using Gunplay.Game;
using TrueSync;

public class StageService
{
    /// <summary>
    /// The stage type value minus one is added to the base keys, so consecutive GameMode values map
    /// to consecutive localization entries.
    /// </summary>
    private const int OBJECTIVE_TEXT_BEGIN_INDEX = 90820;
    private const int CONDITION_TEXT_HIJACK_TARGET = 91109;
    private const int CONDITION_TEXT_BEGIN_INDEX = 91113;
    private const int CONDITION_TEXT_FORMAT = 91126;
    private const int CONDITION_TEXT_GUISE_LEADER = 91162;
    private const int CONDITION_TEXT_ESCORT_TARGET = 91164;
    private const int CONDITION_TEXT_TURRET_DEFENSE_1 = 91189;
    private const int CONDITION_TEXT_TURRET_DEFENSE_2 = 91166;
    
    public StageService()
    {
    }

    public static string GetObjectiveText(StageData pStaticStageData)
    {
        // Example: a StageType whose integer value is 3 reads key 90822; the modes listed in the
        // switch then replace that text.
        int index = ((int)pStaticStageData.StageType) - 1;
        string text = LocalizationManager.Instance.GetLocalizedString(OBJECTIVE_TEXT_BEGIN_INDEX + index);
        switch (pStaticStageData.StageType)
        {
            case GameMode.FIND_TREASURE:
                text = LocalizationManager.Instance.GetLocalizedString(91185);
                break;
            case GameMode.GUISE_LEADER:
                text = LocalizationManager.Instance.GetLocalizedString(91186);
                break;
            case GameMode.ESCORT_LEADER:
                text = LocalizationManager.Instance.GetLocalizedString(91187);
                break;
            case GameMode.TURRET_DEFENSE:
                text = LocalizationManager.Instance.GetLocalizedString(CONDITION_TEXT_TURRET_DEFENSE_1);
                break;
            case GameMode.ELECTRIC_TOWER:
                text = LocalizationManager.Instance.GetLocalizedString(91188);
                break;
            case GameMode.ESCAPE:
                text = LocalizationManager.Instance.GetLocalizedString(91190);
                break;
            case GameMode.KILL_BOSS:
                text = LocalizationManager.Instance.GetLocalizedString(91196);
                break;
        }

        // A special-message entry for this stage's own ID overrides everything above.
        if (SpecialStageMessageDataManager.Instance.ContainsKey(pStaticStageData.ID))
        {
            text = LocalizationManager.Instance.GetLocalizedString(SpecialStageMessageDataManager.Instance.Find(pStaticStageData.ID).StageTargetID);
        }

        return text;
    }

    public static string GetConditionText(StageData pStaticStageData)
    {
        // Format string taking the condition text as argument 0 and the number as argument 1.
        string text = LocalizationManager.Instance.GetLocalizedString(CONDITION_TEXT_FORMAT);
        string conditionText = string.Empty;
        int number = 0;
        int index = ((int)pStaticStageData.StageType) - 1;
        // HIJACKED_LEADERS sets only the text, so number stays 0 and is later raised to 1.
        if (pStaticStageData.StageType == GameMode.HIJACKED_LEADERS)
        {
            conditionText = LocalizationManager.Instance.GetLocalizedString(CONDITION_TEXT_HIJACK_TARGET);
        }
        else if (pStaticStageData.StageType == GameMode.GUISE_LEADER || pStaticStageData.StageType == GameMode.FIND_TREASURE)
        {
            // Modes that return early give the bare condition text and skip the format, the number
            // and the special-message override below.
            conditionText = LocalizationManager.Instance.GetLocalizedString(CONDITION_TEXT_GUISE_LEADER);
            return conditionText;
        }
        else if (pStaticStageData.StageType == GameMode.ESCORT_LEADER)
        {
            conditionText = LocalizationManager.Instance.GetLocalizedString(CONDITION_TEXT_ESCORT_TARGET);
            return conditionText;
        }
        else if (pStaticStageData.StageType == GameMode.TURRET_DEFENSE)
        {
            conditionText = LocalizationManager.Instance.GetLocalizedString(CONDITION_TEXT_TURRET_DEFENSE_2);
            number = pStaticStageData.Value1;
        }
        else if (pStaticStageData.StageType == GameMode.ELECTRIC_TOWER)
        {
            conditionText = LocalizationManager.Instance.GetLocalizedString(91188);
            // This count comes from live EnemyGroupObject state, not from stage data.
            number = EnemyGroupObject.AllElectrTowerNum;
        }
        else if (pStaticStageData.StageType == GameMode.ESCAPE)
        {
            conditionText = LocalizationManager.Instance.GetLocalizedString(91190);
            return conditionText;
        }
        else if (pStaticStageData.StageType == GameMode.KILL_BOSS)
        {
            conditionText = LocalizationManager.Instance.GetLocalizedString(91196);
            return conditionText;
        }
        else if (pStaticStageData.StageType == GameMode.LIMITED_TIME)
        {
            conditionText = LocalizationManager.Instance.GetLocalizedString(CONDITION_TEXT_BEGIN_INDEX + index);
            return conditionText;
        }
        else
        {
            // The remaining modes read the key at CONDITION_TEXT_BEGIN_INDEX plus the type offset;
            // for example, a type value of 3 reads 91115.
            conditionText = LocalizationManager.Instance.GetLocalizedString(CONDITION_TEXT_BEGIN_INDEX + index);

            if (pStaticStageData.StageType == GameMode.ACCUMULATED_SCORE)
            {
                number = pStaticStageData.Value2;
            }
            else if (pStaticStageData.StageType == GameMode.CHAOS)
            {
                // CHAOS and HIJACKED_NUMBER take live player-camp counts from the running match;
                // any other mode here falls back to Value1.
                number = TrueSyncHolder.Instance.GetAllCampNumber((int)GameplayCamp.PlayerCamp);
            }
            else if (pStaticStageData.StageType == GameMode.HIJACKED_NUMBER)
            {
                number = GameObjectHolder.Instance.BasedControllerManager.GetCampLeaderNumber((int)GameplayCamp.PlayerCamp);
            }
            else
            {
                number = pStaticStageData.Value1;
            }
        }
        // A zero count, whether from stage data or a live query, is shown as 1.
        if (number == 0)
        {
            number = 1;
        }

        // Unlike GetObjectiveText, this override is keyed by the battle's current stage ID, not by
        // the ID of the stage passed in.
        if (SpecialStageMessageDataManager.Instance.ContainsKey(BattleData.Instance.CurStageID))
        {
            conditionText = LocalizationManager.Instance.GetLocalizedString(SpecialStageMessageDataManager.Instance.Find(BattleData.Instance.CurStageID).MissionMessageID);
        }

        text = string.Format(text, conditionText, number);
        return text;
    }

    /// <summary>
    /// Looks up the local player's character by its ID and reports whether it currently has a
    /// vehicle.
    /// </summary>
    public static bool IsLocalPlayerOnVehicle()
    {
        CharacterInputController character = TrueSyncHolder.Instance.GetPlayer(TrueSyncHolder.Instance.LocalPlayer.Id);
        return character.CurVehicle != null;
    }

    /// <summary>
    /// Static cache shared by every caller; -1 means the value has not been computed yet.
    /// </summary>
    private static int lastStageID = -1;
    private static WarData lastWarData;
    public static int GetLastStageID()
    {
        WarData warData = WarDataManager.Instance.Find(BattleData.Instance.CurActivityID);
        // Recomputed when the cache is empty or when the war data for the current activity is a
        // different object, compared by reference.
        if (lastStageID == -1 || !object.ReferenceEquals(warData, lastWarData))
        {
            lastWarData = warData;
            // The last stage is the final Camp0AttackStages entry of the war's final battlefield.
            BattlefieldData battlefieldData = BattlefieldDataManager.Instance.Find(warData.Battlefields[warData.Battlefields.Length - 1]);
            StageData stageData = StageDataManager.Instance.Find(battlefieldData.Camp0AttackStages[battlefieldData.Camp0AttackStages.Length - 1]);
            lastStageID = stageData.ID;
        }

        return lastStageID;
    }

    public static int GetFirstUncompletedStageID(string pBattlefieldID)
    {
        BattlefieldData battlefieldData = BattlefieldDataManager.Instance.Find(pBattlefieldID);
        // Defaults to the last stage, so a battlefield whose stages are all completed returns its
        // final stage.
        int firstUncompletedStageID = battlefieldData.Camp0AttackStages[battlefieldData.Camp0AttackStages.Length - 1];
        // Scans in array order; with stages A, B, C and only A completed, it returns B.
        for (int i = 0; i < battlefieldData.Camp0AttackStages.Length; ++i)
        {
            if (!MainData.Instance.IsStageCompleted(battlefieldData.Camp0AttackStages[i]))
            {
                firstUncompletedStageID = battlefieldData.Camp0AttackStages[i];
                break;
            }
        }

        return firstUncompletedStageID;
    }
}
