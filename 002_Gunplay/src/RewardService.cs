/*
 * Presents RewardData in the UI. LoadRewardIcon picks the icon source by reward type: built-in
 * resource icons for coin and diamond, the material table's icon looked up by ResourceID, or an
 * ally head icon found by parsing ResourceID as an int. ShowRewardTip opens a tips panel for
 * material rewards only. Reward types not handled leave the image or the tips untouched.
 */
using UnityEngine;
using CynoFen;
using Gunplay.Feature;
using Gunplay.Data;
using UnityEngine.UI;
using Gunplay.UI;

/// <summary>
/// 獎勵、Reward、GoodsData相關Service
/// </summary>
public class RewardService
{
    /// <summary>
    /// 載入獎勵圖示
    /// </summary>
    /// <param name="pStaticRewardData">The p static reward data.</param>
    /// <param name="pImage">The p image.</param>
    public static void LoadRewardIcon(RewardData pStaticRewardData, Image pImage)
    {
        switch ((ResourceType)(pStaticRewardData.RewardType))
        {
            case ResourceType.Coin:
                UIService.LoadResourceIcon(pImage, ResourceType.Coin);
                break;
            case ResourceType.Diamond:
                UIService.LoadResourceIcon(pImage, ResourceType.Diamond);
                break;
            case ResourceType.MATERIAL:
                MaterialData staticMaterialData = CynoFen.StaticBase<string, MaterialData, MaterialDataManager>.Instance.Find(pStaticRewardData.ResourceID);
                UIService.LoadMaterialIcon(pImage, staticMaterialData.Icon);
                break;
            case ResourceType.CHARACTER:
                // Character rewards keep the ally ID as a string. int.Parse throws if it is not
                // numeric.
                int id = int.Parse(pStaticRewardData.ResourceID);
                AllyData matStaticAllyData = CynoFen.StaticBase<int, AllyData, AllyDataManager>.Instance.Find(id);
                UIService.LoadCharHeadIcon(pImage, matStaticAllyData.Icon);
                break;
        }
    }

    public static void ShowRewardTip(RewardData pStaticRewardData)
    {
        switch ((ResourceType)(pStaticRewardData.RewardType))
        {
            // Coin and diamond rewards show no tip.
            case ResourceType.Coin:
            case ResourceType.Diamond:

                break;
            case ResourceType.MATERIAL:

                MaterialData staticMaterialData = CynoFen.StaticBase<string, MaterialData, MaterialDataManager>.Instance.Find(pStaticRewardData.ResourceID);
                UIService.ShowTipsUI(staticMaterialData.Name, staticMaterialData.Description, null);

                break;
        }
    }
}
