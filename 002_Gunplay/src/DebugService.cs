/*
 * Debug-only helpers. UnlockToLastStage walks every battlefield of the current activity's war data
 * and sends a stage-completed request for each Camp0 attack stage except the final stage of the
 * final battlefield. Each response's coin, diamond and material rewards are applied locally and
 * the stage is recorded as completed. ChangeLanguage switches the language by enum index.
 */
using Gunplay.Data;
using UnityEngine;
using EvtaRio.Library;
using EvtaRio.Library.DataTransmission;
using CynoFen;
using Gunplay.Feature;
using Gunplay.DataTransferObject;

public class DebugService
{
    public static void UnlockToLastStage()
    {
        WarData warData = CynoFen.StaticBase<string, WarData, WarDataManager>.Instance.Find(BattleData.Instance.CurActivityID);
        string curBattlefield = null;
        int curStage = -1;
        // Battlefields and their stages are visited in the order the war data lists them.
        for (int i = 0; i < warData.Battlefields.Length; i++)
        {
            curBattlefield = warData.Battlefields[i];

            BattlefieldData battlefieldData = CynoFen.StaticBase<string, BattlefieldData, BattlefieldDataManager>.Instance.Find(curBattlefield);

            ActivityInformation activityInfo =   new ActivityInformation(0 , BattleData.Instance.CurActivityID);
            StageExtraInformation stageInfo = new  StageExtraInformation(curBattlefield , string.Empty);
            StatisticalInformation statictalInfo = new StatisticalInformation(0);

            for (int j = 0; j < battlefieldData.Camp0AttackStages.Length; j++)
            {
                // Only the very last stage of the last battlefield is skipped, so it stays
                // uncompleted.
                if(i == warData.Battlefields.Length - 1  && j == battlefieldData.Camp0AttackStages.Length - 1 )
                {
                    continue;
                }

                curStage = battlefieldData.Camp0AttackStages[j];
                // curStage is declared outside the loops. These per-iteration copies make each
                // response callback record the stage and battlefield of its own request rather
                // than the last loop value.
                int completedStage = curStage;
                string completedBattlefield = curBattlefield;

                StageCompletedRequestDTO request =  new StageCompletedRequestDTO(MainData.Instance.UserData , curStage.ToString() , activityInfo ,stageInfo , statictalInfo);
                MonoBehaviorSingleton<HTTPHandler>.Instance.SendThenReceive<StageCompletedResponseDTO>(request , (StageCompletedResponseDTO pStageCompletedResponse) => {

                    foreach (var rewards in pStageCompletedResponse.Rewards)
                    {
                      ResourceKey resourceKey = ResourceKeyParser.GetResourceKey(rewards.Key);

                        // Coin and Diamond go to the currency totals, MATERIAL goes to the
                        // material amount for the parsed ID, and other reward types are ignored.
                        switch (resourceKey.Type)
                        {
                            case ResourceType.Coin:
                            case ResourceType.Diamond:
                                MainData.Instance.UpdateCurrency(resourceKey.Type , rewards.Value);
                                break;
                            case ResourceType.MATERIAL:
                                MainData.Instance.UpdateMaterialAmount(resourceKey.Id,rewards.Value);
                                break;
                            default:
                                break;
                        }
                    }

                    MainData.Instance.AddCompletedStage(completedStage , completedBattlefield);

                });

            }
        }

        Debug.Log("Ready to debug ending performance!");
    }

    public static void ChangeLanguage(int pLangIndex)
    {
        // Indices 4 and above are ignored. Lower indices are cast directly to Language.
        if(pLangIndex < 4)
        {         
            Language language = (Language)pLangIndex;

            SettingDataDynamic.Instance.SetLanguage(language, false);

        }
    }
}
