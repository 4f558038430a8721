/*
 * Maps failure-reason enum values to localized message IDs and shows the message in a one-button
 * confirm dialog whose confirm callback does nothing.
 */
using System;
using Gunplay.DataTransferObject;
using EvtaRio.Library;
using Gunplay.UI;

/// <summary>
/// 負責錯誤代碼處理服務
/// </summary>
public class ErrorCodeService
{
    static int NOT_ENOUGH_MATERIAL = 91300;
    static int NOT_ENOUGH_CURRENCY = 91301;
    static int EFFECT_HAS_ACTIVATED = 91302;
 
    private static Action<object> onConfirm;

    /// <summary> 顯示錯誤提示訊息
    /// </summary>
    /// <param name="pEnum">The p enum.</param>
    public static void ShowErrorMessage(Enum pEnum)
    {
        int textID = GetTextID(pEnum);
        string messageString = LocalizationManager.Instance.GetLocalizedString(textID);

        UIService.ShowConfirmUI(ConfirmUI.UIType.OneBtn , messageString , null , (object obj) => { } , null);
    }

    /// <summary>
    /// 依傳入錯誤訊息取得文字ID
    /// </summary>
    /// <param name="pEnum">The p enum.</param>
    /// <returns>System.Int32.</returns>
    private static int GetTextID(Enum pEnum)
    {
        int textID = -1;

        string enumText = pEnum.ToString();

        // Matching is by enum member name, not by type. The NOT_ENOUGH_MATERIALS members of both
        // the manufacture and upgrade reasons share one message. Unmatched values stay -1 and are
        // still passed to localization.
        if (enumText == ManufactureFailReasonType.NOT_ENOUGH_MATERIALS.ToString() || enumText == EquipUpgradeFailReasonType.NOT_ENOUGH_MATERIALS.ToString())
        {
            textID = NOT_ENOUGH_MATERIAL;
        }
        else if (enumText == BuyFailReasonType.NOT_ENOUGH_CURRENCY.ToString())
        {
            textID = NOT_ENOUGH_CURRENCY;
        }
        else if (enumText == BuyFailReasonType.EFFECT_HAS_ACTIVATED.ToString())
        {
            textID = EFFECT_HAS_ACTIVATED;
        }

        return textID;
    }
}
