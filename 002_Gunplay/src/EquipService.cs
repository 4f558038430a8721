/*
 * Maps equipment properties to character attributes and builds their display text. WearingProperty
 * codes from equipment data are converted to CharAttribute IDs, with -1 when there is no match,
 * and attribute IDs are turned into localized names. Change values become signed text, shown as
 * percentages for Hit and Dodge, and are optionally wrapped in the upgrade-panel or accessory
 * formats. The accessory helpers chain these steps: GetAccessoryAttributeChangeDict sums generated
 * property values per attribute, and GetAccessoryAttributeValueChangeText formats one attribute
 * from that dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using Gunplay.Data;
using Gunplay.DataTransferObject;
using EvtaRio.Library;

/// <summary>
/// 裝備相關服務
/// </summary>
public class EquipService
{
    /// <summary>
    /// 角色配戴的裝備屬性類型
    /// </summary>
    public enum WearingProperty
    {
        /// <summary>
        /// The codes are grouped as 0–1, 20–25 and 40. Any int outside these values converts to -1.
        /// </summary>
        MaxHP    = 0,
        RunSpd   = 1,

        /// <summary>
        /// The members after Atk number themselves: AtkRange 21, RateOfFire 22, MaxAmmo 23,
        /// ReloadTime 24, Hit 25.
        /// </summary>
        Atk      = 20,
        AtkRange,
        RateOfFire,
        MaxAmmo,
        ReloadTime,
        Hit,

        Dodge    = 40
    }

    /// <summary>
    /// 隨機属性中「百分比」格式化文字ID
    /// </summary>
    private const int PERCENT_TEXT_FORMAT = 90715;
    /// <summary>
    /// 裝備强化與配件成長時，變化的屬性文字格式
    /// </summary>
    private const int EQUIP_UPGRADE_ATTRIBUTE_CHANGE_TEXT_FORMAT = 90718;
    /// <summary>
    /// 配件隨機屬性文字格式
    /// </summary>
    private const int ACCESSORY_ATTRIBUTE_VALUE_CHANGE_TEXT_FORMAT = 90722;

    /// <summary>
    /// Localization IDs for attribute names, used by GetAttributeText.
    /// </summary>
    private const int HP_TEXT              =  90108;
    private const int SHIELD_TEXT          =  90109;
    private const int RUN_SPEED_TEXT       =  90110;
    private const int DMG_REDUCE_TEXT      =  90111;
    private const int ATK_TEXT             =  90112;
    private const int ATK_RANGE_TEXT       =  90113;
    private const int RATE_OF_FIRE_TEXT    =  90114;
    private const int AMMO_TEXT            =  90115;
    private const int RELOAD_TIME_TEXT     =  90116;
    private const int HIT_TEXT             =  90117;
    private const int ATK_AOE_TEXT         =  90118;
    private const int DODGE_TEXT           =  90119;

    /// <summary>
    /// 轉換角色配戴的屬性Key成CharAttribute用的Key
    /// </summary>
    /// <param name="pProperty">The p property.</param>
    /// <returns>返回對應CharAttribute用的屬性Key。如果屬性Key無對應的CharAttribute屬性，返回 -1</returns>
    public static int ConvertWearingDataPropertyToCharAttribute(int pProperty)
    {
        // The initial HP is never returned. Every matched case overwrites it, and unmatched codes
        // leave through the default with -1. Example: 22 is RateOfFire, so the int value of
        // CharAttribute.RateOfFire is returned.
        CharAttribute charAttr = CharAttribute.HP;

        switch ((WearingProperty)pProperty)
        {
            case WearingProperty.MaxHP:
                charAttr = CharAttribute.MaxHP;
                break;
            case WearingProperty.RunSpd:
                charAttr = CharAttribute.RunSpd;
                break;
            case WearingProperty.Atk:
                charAttr = CharAttribute.Atk;
                break;
            case WearingProperty.AtkRange:
                charAttr = CharAttribute.AtkRange;
                break;
            case WearingProperty.RateOfFire:
                charAttr = CharAttribute.RateOfFire;
                break;
            case WearingProperty.MaxAmmo:
                charAttr = CharAttribute.MaxAmmo;
                break;
            case WearingProperty.ReloadTime:
                charAttr = CharAttribute.ReloadTime;
                break;
            case WearingProperty.Hit:
                charAttr = CharAttribute.Hit;
                break;
            case WearingProperty.Dodge:
                charAttr = CharAttribute.Dodge;
                break;
            default:
                return -1;
        }

        return (int)charAttr;
    }

    public static string GetAttributeText(int pAttribute)
    {     
        // equipType = -1 該裝備沒有影響角色屬性
        if (pAttribute == -1)
            return string.Empty;

        CharAttribute charAttribute = (CharAttribute)pAttribute;

        // An attribute with no case keeps -1, and that ID is still passed to GetLocalizedString.
        int textID = -1;
        switch (charAttribute)
        {
            // Current and max variants share one name: HP/MaxHP, Shield/MaxShield, Ammo/MaxAmmo.
            case CharAttribute.HP:
            case CharAttribute.MaxHP:
                textID = HP_TEXT;
                break;
            case CharAttribute.Shield:
            case CharAttribute.MaxShield:
                textID = SHIELD_TEXT;
                break;
            case CharAttribute.RunSpd:
                textID = RUN_SPEED_TEXT;
                break;
            case CharAttribute.DmgReduce:
                textID = DMG_REDUCE_TEXT;
                break;
            case CharAttribute.Atk:
                textID = ATK_TEXT;
                break;
            case CharAttribute.AtkRange:
                textID = ATK_RANGE_TEXT;
                break;
            case CharAttribute.RateOfFire:
                textID = RATE_OF_FIRE_TEXT;
                break;
            case CharAttribute.Ammo:
            case CharAttribute.MaxAmmo:
                textID = AMMO_TEXT;
                break;
            case CharAttribute.ReloadTime:
                textID = RELOAD_TIME_TEXT;
                break;
            case CharAttribute.Hit:
                textID = HIT_TEXT;
                break;
            case CharAttribute.AtkAOE:
                textID = ATK_AOE_TEXT;
                break;
            case CharAttribute.Dodge:
               textID = DODGE_TEXT;
               break;
        }
       
        return LocalizationManager.Instance.GetLocalizedString(textID);
    }

    /// <summary>
    /// 取得角色屬性的差距文字
    /// </summary>
    /// <param name="pChangeValue">原值與來源屬性間的差距值</param>
    /// <param name="pAttribute">屬性類型。預設HP</param>
    /// <returns></returns>
    public static string GetAttributeValueChangeText(TrueSync.FP pChangeValue, CharAttribute pAttribute = CharAttribute.HP)
    {
        // Converts the FP to float and uses the float overload.
        return GetAttributeValueChangeText(pChangeValue.AsFloat(), pAttribute);
    }

    /// <summary>
    /// 取得角色屬性的差距文字
    /// </summary>
    /// <param name="pChangeValue">原值與來源屬性間的差距值</param>
    /// <param name="pAttribute">屬性類型。預設HP</param>
    /// <returns></returns>
    public static string GetAttributeValueChangeText(float pChangeValue, CharAttribute pAttribute = CharAttribute.HP)
    {
        // Zero gives an empty string, so callers can append the result without ever showing "+0".
        if (pChangeValue != 0)
        {
            string changeText = string.Empty;

            switch(pAttribute)
            {
                // Hit and Dodge are stored as fractions. They are scaled by 100, rounded and put
                // into the localized percent format, so 0.05 becomes 5. Other attributes use the
                // raw float text.
                case CharAttribute.Hit:
                case CharAttribute.Dodge:
                  changeText = string.Format(LocalizationManager.Instance.GetLocalizedString(PERCENT_TEXT_FORMAT), Mathf.RoundToInt(pChangeValue * 100));
                  break;
                default:
                  changeText = pChangeValue.ToString();
                  break;
            }

            // Only positive values get "+". Negative ones already carry "-" from the number
            // itself. Example: Atk 12 gives "+12".
            if (pChangeValue > 0)
            {
              changeText = "+" + changeText;
            }

            return changeText;
        }

        return string.Empty;
    }

    /// <summary>
    /// 取得強化面板的數值變化文字
    /// </summary>
    /// <param name="pChangeValue">原值與來源屬性間的差距值</param>
    /// <param name="pAttribuete">屬性類型。預設HP</param>
    /// <returns></returns>
    public static string GetAttributeValueChangeTextForEquipUpgradeUI(TrueSync.FP pChangeValue, CharAttribute pAttribuete = CharAttribute.HP)
    {    
      return GetAttributeValueChangeTextForEquipUpgradeUI(pChangeValue.AsFloat(), pAttribuete);
    }

    /// <summary>
    /// 取得強化面板的數值變化文字
    /// </summary>
    /// <param name="pChangeValue">原值與來源屬性間的差距值</param>
    /// <param name="pAttribuete">屬性類型。預設HP</param>
    /// <returns></returns>
    public static string GetAttributeValueChangeTextForEquipUpgradeUI(float pChangeValue, CharAttribute pAttribuete = CharAttribute.HP)
    {
        // Zero is checked here too, so the upgrade format is never filled with an empty change.
        if (pChangeValue == 0)
        {
            return string.Empty;
        }
    
        string changeText = GetAttributeValueChangeText(pChangeValue, pAttribuete);

        // Wraps the signed change text in the upgrade-panel format.
        return string.Format(LocalizationManager.Instance.GetLocalizedString(EQUIP_UPGRADE_ATTRIBUTE_CHANGE_TEXT_FORMAT), changeText);
    }

    /// <summary>
    /// 取得配件面板單一圖格的隨機屬性預覽文字
    /// </summary>
    /// <param name="pStaticGoodsData">The p static goods data.</param>
    /// <param name="pProperties">The p properties.</param>
    /// <returns>System.String.</returns>
    public static string GetAttributeChangeTextForAccessoryIconUI(GoodsData pStaticGoodsData , GenerativeProperty[] pProperties)
    {         
        string attributeText = string.Empty;

        // Builds one line per generated property, with a newline only between lines. An empty
        // array gives an empty string.
        for (int i = 0; i < pProperties.Length; i++)
        {
            GenerativeProperty curProperty = pProperties[i];

            AccessoryPropertyData propertyData = CynoFen.StaticBase<string, Gunplay.Data.AccessoryPropertyData, AccessoryPropertyDataManager>.Instance.Find(curProperty.PropertyId);

            // A property that maps to no attribute gives -1. GetAttributeText then returns an
            // empty name, and the cast -1 falls into the plain-number formatting.
            int charAttribute = EquipService.ConvertWearingDataPropertyToCharAttribute(propertyData.AffectWearingProperty);

            string changeReslutText = string.Empty;

            changeReslutText = GetAttributeValueChangeText(curProperty.Value, (CharAttribute)charAttribute);

            string curText = GetAttributeText(charAttribute) + changeReslutText;

            if (!string.IsNullOrEmpty(attributeText))
            {
                attributeText += "\n";
            }

            attributeText += curText;
        }

        return attributeText;
    } 

    public static Dictionary<int , float> GetAccessoryAttributeChangeDict(WearingData pWearingData)
    {
      Dictionary<int , float> changeDict = new Dictionary<int, float>();

      // Null wearing data or a null accessory list returns an empty dictionary.
      if (pWearingData != null && pWearingData.EquippedAccessories != null)
      {
        for (int i = 0; i < pWearingData.EquippedAccessories.Count; i++)
        {
          AccessoryProductionData curAccessory = pWearingData.EquippedAccessories[i];

          for (int j = 0; j < curAccessory.Properties.Length; j++)
          {
            GenerativeProperty curProperty = curAccessory.Properties[j];

            AccessoryPropertyData curPropertyData = CynoFen.StaticBase<string, Gunplay.Data.AccessoryPropertyData, AccessoryPropertyDataManager>.Instance.Find(curProperty.PropertyId);

            int charAttribute = EquipService.ConvertWearingDataPropertyToCharAttribute(curPropertyData.AffectWearingProperty);
            float  value = 0;

            // A missing key leaves value at 0, so values add up per attribute across all
            // accessories. Example: two +0.03 Hit properties give 0.06. Unmapped properties
            // collect under key -1.
            changeDict.TryGetValue(charAttribute , out value);
            value += curProperty.Value;

            changeDict[charAttribute] =  value;
          }
        }
      }

      return changeDict;
    }

    public static string GetAccessoryAttributeValueChangeText(CharAttribute pCharAttribute , Dictionary<int , float> pDictionary)
    {
      string attributeText = string.Empty;

      float changeValue = 0;

      // An attribute absent from the dictionary reads as 0, and the method returns an empty
      // string.
      pDictionary.TryGetValue((int)pCharAttribute , out changeValue);

      if (changeValue != 0)
      {
        attributeText = LocalizationManager.Instance.GetLocalizedString(ACCESSORY_ATTRIBUTE_VALUE_CHANGE_TEXT_FORMAT);

        // Puts the signed change text, percent-formatted for Hit and Dodge, into the localized
        // accessory format.
        attributeText = string.Format(attributeText , GetAttributeValueChangeText(changeValue , pCharAttribute));
      }

      return attributeText;
    }
}
