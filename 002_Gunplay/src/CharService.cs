/*
 * Static helpers for characters. Integer attribute IDs are cast to CharAttribute to read stats
 * from a CharacterUnit or an escort target, and to apply instant HP, shield or ammo changes, with
 * the shield taking damage before HP. The class also combines a value with an operator code, sets
 * animator layer weights per weapon action type, searches a transform hierarchy by name, and
 * destroys the GameObjects held in the static model cache. The only shared state is
 * modelCacheDict, which ClearModelCache empties.
 */
using UnityEngine;
using System.Collections.Generic;
using Gunplay.Game;
using Gunplay.Data;
using Gunplay.Feature;
using TrueSync;

/// <summary>
/// 角色相關服務
/// </summary>
public class CharService
{
    public const string CHEST_BONE_NAME = "Bip001 Spine1";
    public const string HEAD_BONE_NAME = "Bip001 HeadNub";
    /// <summary>
    /// Static and shared by every caller. ClearModelCache destroys each cached GameObject and then
    /// empties the dictionary.
    /// </summary>
    static public Dictionary<string, GameObject> modelCacheDict = new Dictionary<string, GameObject>();

    /// <summary>
    /// 根據屬性類型獲取屬性
    /// </summary>
    /// <param name="unit">角色</param>
    /// <param name="attribute">屬性類型</param>
    /// <returns>屬性值</returns>
    public static FP GetAttributeValue(CharacterUnit unit, int attribute)
    {
        // An ID of -1 means "no attribute" and returns 0 without reading the unit. An ID that
        // matches no case also returns 0, because value starts at 0.
        if (attribute == -1)
            return 0;

        CharAttribute charAttribute = (CharAttribute)attribute;
        FP value = 0;

        switch (charAttribute)
        {
            case CharAttribute.HP:
                value = unit.HPData.Value;
                break;
            case CharAttribute.MaxHP:
                value = unit.HPData.MaxValue;
                break;
            case CharAttribute.Shield:
                value = unit.ShieldData.Value;
                break;
            case CharAttribute.MaxShield:
                value = unit.ShieldData.MaxValue;
                break;
            case CharAttribute.RunSpd:
                value = unit.RunSpd;
                break;
            case CharAttribute.DmgReduce:
                value = unit.DmgReduce;
                break;
            case CharAttribute.Atk:
                value = unit.Atk;
                break;
            case CharAttribute.AtkRange:
                value = unit.AtkRange;
                break;
            case CharAttribute.RateOfFire:
                value = unit.RateOfFire;
                break;
            case CharAttribute.Ammo:
                value = unit.WeaponSimulator.AmmoData.Value;
                break;
            case CharAttribute.MaxAmmo:
                value = unit.WeaponSimulator.AmmoData.MaxValue;
                break;
            case CharAttribute.ReloadTime:
                value = unit.WeaponData.ReloadTime;
                break;
            case CharAttribute.Hit:
                value = unit.Hit;
                break;
            case CharAttribute.AtkAOE:
               value = unit.WeaponData.AtkAOE;
               break;
            case CharAttribute.Dodge:
               value = unit.Dodge;
               break;
        }

        return value;
    }

    /// <summary>
    /// Only HP and MaxHP are read for an escort target. Every other attribute ID, like -1, yields
    /// 0.
    /// </summary>
    public static FP GetEscortTargetAttributeValue(EscortTargetCharacter unit, int attribute)
    {
        if (attribute == -1)
            return 0;

        CharAttribute charAttribute = (CharAttribute)attribute;
        FP value = 0;

        switch (charAttribute)
        {
            case CharAttribute.HP:
                value = unit.HPData.Value;
                break;
            case CharAttribute.MaxHP:
                value = unit.HPData.MaxValue;
                break;
        }

        return value;
    }

    /// <summary>
    /// 根據傳入的數字與運算符號計算結果
    /// </summary>
    /// <param name="initValue">初始數值</param>
    /// <param name="opType">運算類型ID</param>
    /// <param name="changeValue">變化數值</param>
    /// <returns>最終結果數值</returns>
    public static FP CalculateWithOperator(FP initValue, int opType, FP changeValue)
    {
        // Operator code 0 adds, 1 multiplies and 2 replaces. Any other code returns initValue
        // unchanged. Example: initValue 10, opType 1, changeValue 1.5 gives 15.
        FP result = initValue;

        switch (opType)
        {
            case 0: // plus(+)
                result += changeValue;
                break;
            case 1: // multiply(*)
        result *= changeValue;
                break;
            case 2: // equal(=)
                result = changeValue;
                break;
        }

        return result;
    }

    /// <summary>
    /// 依傳入的變化值、屬性類型取代與角色相關屬性的值
    /// </summary>
    /// <param name="unit">角色</param>
    /// <param name="attribute">屬性類型</param>
    /// <param name="effectValue">變化數值</param>
    public static void ApplyInstantEffect(CharacterUnit unit, int attribute, FP effectValue)
    {
        if (attribute == -1)
            return;

        // The FP is turned into a float through its string form and rounded to the nearest int.
        // Mathf.RoundToInt sends halves to the even number, so -2.5 becomes -2.
        int value = Mathf.RoundToInt(float.Parse(effectValue.ToString()));
        CharAttribute charAttribute = (CharAttribute)attribute;

        // 無敵狀態不接受扣血
        if (unit.HasEffectStatus(EffectStatus.Invincible) && value < 0)
            return;

        // Only HP, Shield and Ammo change here. Other attribute IDs are ignored.
        switch (charAttribute)
        {
            // 扣血處理
            case CharAttribute.HP:

                // The shield soaks damage first. Example: shield 30 and value -50 leave value at
                // -20, so HP loses 20. Shield 80 and value -50 give +30, which is clamped to 0, so
                // HP is unchanged. Positive values (heals) skip this block.
                if (unit.ShieldData.Value > 0 && value < 0)
                {                 
                    int damage = value;                 
                    value += unit.ShieldData.Value;
                    if (value > 0)
                        value = 0;

                   // The shield receives the full damage amount, not only the absorbed part. The
                   // result is left to ChangeValue.
                   unit.ShieldData.ChangeValue(damage);

                    // 護盾點數歸零，移除護盾被動技能造成的MaxShield加成效果
                    if (unit.ShieldData.Value == 0)
                       unit.ClearEffectBuff(CharAttribute.MaxShield);
                }
               
                // After a shield hit this is the leftover damage, at most 0. Otherwise it is the
                // full rounded value, heals included.
                unit.HPData.ChangeValue(value);
                break;
            // 護盾變化
            case CharAttribute.Shield:
                unit.ShieldData.ChangeValue(value);
                break;
            // 子彈數量變化
            case CharAttribute.Ammo:
                unit.WeaponSimulator.AmmoData.ChangeValue(value);
                break;
        }
    }

    /// <summary>
    /// The escort target has no invincibility or shield check, and only HP can change.
    /// </summary>
    public static void ApplyEscortTargetInstantEffect(EscortTargetCharacter unit, int attribute, FP effectValue)
    {
        if (attribute == -1)
            return;

        int value = Mathf.RoundToInt(float.Parse(effectValue.ToString()));
        CharAttribute charAttribute = (CharAttribute)attribute;

        switch (charAttribute)
        {
            // 扣血處理
            case CharAttribute.HP:
                unit.HPData.ChangeValue(value);
                break;
        }
    }

    /// <summary>
    /// 設置動畫狀態
    /// </summary>
    /// <param name="pAnimator">動畫控制器</param>
    /// <param name="pType">動作類別</param>
    public static void UpdateAnimatorActionType(Animator pAnimator, int pType)
    {
        // 各武器分Layer
        ActionType actionType = (ActionType)pType;

        // Handgun turns layers 1 and 2 fully on and layers 3 and 4 off. SMG does the reverse.
        // Other action types leave every weight as it was, and layer 0 is never touched.
        switch (actionType)
        {
            case ActionType.Handgun:

                pAnimator.SetLayerWeight(1, 1);
                pAnimator.SetLayerWeight(2, 1);

                pAnimator.SetLayerWeight(3, 0);
                pAnimator.SetLayerWeight(4, 0);
                break;

            case ActionType.SMG:

                pAnimator.SetLayerWeight(1, 0);
                pAnimator.SetLayerWeight(2, 0);

                pAnimator.SetLayerWeight(3, 1);
                pAnimator.SetLayerWeight(4, 1);
                break;
        }
    }

    /// <summary>
    /// 尋找Transform 底下的某個Transform
    /// </summary>
    /// <param name="transParent">Parent Transform</param>
    /// <param name="name">要搜尋骨架的名子</param>
    /// <returns>Return 要搜尋的Transform，如在該GameObject底下沒找到則返回Null</returns>
    public static Transform GetTransform(Transform transParent, string name)
    {
        // Depth-first: each child is compared, then its whole subtree is searched before the next
        // sibling, so the first match in that order wins. transParent itself is never compared,
        // and null is returned when nothing matches.
        foreach (Transform transChild in transParent)
        {
            if (transChild.name == name)
            {
                return transChild;
            }
            Transform transReturn = GetTransform(transChild, name);
            if (null != transReturn)
            {
                return transReturn;
            }
        }
        return null;
    }

    /// <summary>
    /// 清除快取池
    /// </summary>
    public static void ClearModelCache()
    {
        // Every cached object is destroyed before the dictionary is cleared, so no entry is
        // dropped without its GameObject being destroyed.
        foreach (var item in modelCacheDict)
        {
            GameObject.Destroy(item.Value);
        }

        modelCacheDict.Clear();
    }
}
